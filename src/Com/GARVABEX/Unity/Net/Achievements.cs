/*
 * Reports achievement progress through Unity's Social API and opens the platform achievements
 * screen, or starts a sign-in through GamePlatform when the local user is not authenticated.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Com.GARVABEX.Unity.Net
{
    public class Achievements : MonoBehaviour
    {
        public void ShowUI()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                // Signing in here does not open the achievements screen afterwards; the player has
                // to call ShowUI again.
                GamePlatform.Instance.SignIn();
            }
        }

        public static void Unlock(string achievementId)
        {
            // A progress value of 100 marks the achievement as complete. The result callback
            // ignores success and failure.
            Social.ReportProgress(achievementId, 100, (bool sucess) => { });
        }

        public static void Unlock(string achievementId, int vaule, float scale)
        {
            // Progress is the count times the scale, rounded to one decimal place. For example, 25
            // plays at a scale of 0.1 report 2.5.
            double vauleTo = Math.Round(Convert.ToDouble(vaule * scale), 1);
            print(vauleTo);
            Social.ReportProgress(achievementId, vauleTo, (bool sucess) => { });
        }
    }
}
