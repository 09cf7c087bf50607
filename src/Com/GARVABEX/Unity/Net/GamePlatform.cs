/*
 * Signs the player into Google Play Games through Unity's Social API and reflects the result in
 * the UI. Start registers the scene object as the shared Instance, activates the platform, waits
 * briefly and calls SignIn. Other classes call SignIn through Instance when they need an
 * authenticated user. A successful sign-in shows the player's name and syncs stored leaderboard
 * ranks and bests through Leaderboard.SyncPlayerData.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Com.GARVABEX.Unity.Net
{
    public class GamePlatform : MonoBehaviour
    {
        public Text playerName;
        public DOTweenAnimation SigninIcon;

        private static GamePlatform instance;

        /// <summary>
        /// The scene's GamePlatform sets itself when it starts; only without one is a bare instance
        /// built, whose serialized fields Unity leaves unset.
        /// </summary>
        public static GamePlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GamePlatform();
                }
                return instance;
            }
        }

        IEnumerator Start()
        {
            // From here on, Instance returns this scene object with its Inspector references,
            // instead of building a bare one.
            instance = this;
            GooglePlayGames.PlayGamesPlatform.Activate();
            // The wait is one second if the user is already authenticated and four seconds
            // otherwise. It uses real time, so a paused time scale does not stretch it.
            int delaySec = Social.localUser.authenticated ? 1 : 4;
            yield return new WaitForSecondsRealtime(delaySec);
            SignIn();
        }

        public void SignIn()
        {
            if (Social.localUser.authenticated)
            {
                // When the user is already signed in, the icon is hidden and the name shown
                // directly, with no tween.
                playerName.text = Social.localUser.userName;
                SigninIcon.gameObject.SetActive(false);
                playerName.gameObject.SetActive(true);
                // Updates the stored world rank and best score for the Classic, Speed and
                // Cooperation modes.
                Leaderboard.SyncPlayerData();
            }
            else
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    // A failed attempt leaves the UI as it was.
                    if (success)
                    {
                        playerName.text = Social.localUser.userName;
                        // Plays the DOTween animation with id "Signed" on the sign-in icon instead
                        // of toggling objects.
                        SigninIcon.DOPlayById("Signed");
                        Leaderboard.SyncPlayerData();
                    }
                });
            }
        }
    }
}
