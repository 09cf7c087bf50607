/*
 * Builds the end-of-run results screen from statics the run leaves behind, then records the
 * result. Start reads the last played mode, computes that mode's score, fills and shows the mode's
 * panel, counts the play in PlayerPrefs and reports achievement progress. ScoreAnimation counts
 * the displayed number up. ScoreSave keeps a best score per mode, swaps the crashed marker for the
 * new-record marker and, when the player is signed in, sends the score to the mode's leaderboard
 * through UpdateLeaderboard. Versus has no score and shows each player's outcome instead.
 */
using System;
using Com.GARVABEX.Unity.Net;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public Transform classic;
    public Transform speed;
    public Transform cooperation;
    public Transform versus;
    public Text score;
    public GameObject crashed;
    public GameObject newRecord;

    void Start()
    {
        // The missing key reads as 0, so only the first results screen ever reports this
        // achievement; the flag is stored before reporting.
        if (PlayerPrefs.GetInt("FirstCrash") == 0)
        {
            PlayerPrefs.SetInt("FirstCrash", 1);
            Achievements.Unlock("ACHIEVEMENT_FIRST_CRASH_ID");
        }
        switch (GameInfo.Instance.lastPlayedMode)
        {
            case "Classic":
                // Converting a float to int rounds to the nearest value, so 49.6 seconds becomes
                // 50.
                int elaspedTime = Convert.ToInt32(LevelManager.elaspedTime);
                int accDistance = Convert.ToInt32(Player.accDistance);
                // accDistance / 102 is integer division. A distance of 20400 in 50 seconds scores
                // 200 - 65 = 135. Short, slow runs can go negative: 1000 in 20 seconds gives 9 -
                // 26 = -17.
                int cScore = Convert.ToInt32(accDistance / 102 - elaspedTime * 1.3f);
                classic.gameObject.SetActive(true);
                // The panel must contain children at these paths, or the lookup fails.
                classic.Find("Line1/Value1").GetComponent<Text>().text = elaspedTime.ToString();
                classic.Find("Line2/Value2").GetComponent<Text>().text = accDistance.ToString();
                ScoreAnimation(cScore);
                ScoreSave(cScore, "Classic");
                DataHelper.Counter("PlaytimesClassic", 1);
                // The counter is raised first, so the progress includes this run. For example, the
                // 25th play reports 25 × 0.1 = 2.5.
                Achievements.Unlock("ACHIEVEMENT_CLASSIC_PLAYTIMES_ID", PlayerPrefs.GetInt("PlaytimesClassic"), 0.1f);
                // A score of 10000 or more and a run of 300 seconds or more each unlock their own
                // achievement.
                if (cScore >= 10000)
                {
                    Achievements.Unlock("ACHIEVEMENT_CLASSIC_SCORE_ID");
                }
                if (elaspedTime >= 300)
                {
                    Achievements.Unlock("ACHIEVEMENT_CLASSIC_TIME_ID");
                }
                break;
            case "Speed":
                int speedTime = Convert.ToInt32(LevelManager.elaspedTime);
                int jumpCount = Convert.ToInt32(PlayerController.jumpCount);
                // Uses the unrounded clock. For example, 50 seconds with 10 jumps scores 510 - 13
                // = 497.
                int sScore = Convert.ToInt32(LevelManager.elaspedTime * 10.2f - jumpCount * 1.3f);
                speed.gameObject.SetActive(true);
                speed.Find("Line1/Value1").GetComponent<Text>().text = speedTime.ToString();
                speed.Find("Line2/Value2").GetComponent<Text>().text = jumpCount.ToString();
                ScoreAnimation(sScore);
                ScoreSave(sScore, "Speed");
                DataHelper.Counter("PlaytimesSpeed", 1);
                Achievements.Unlock("ACHIEVEMENT_SPEED_PLAYTIMES_ID", PlayerPrefs.GetInt("PlaytimesSpeed"), 0.1f);
                if (sScore >= 10000)
                {
                    Achievements.Unlock("ACHIEVEMENT_SPEED_SCORE_ID");
                }
                if (speedTime >= 300)
                {
                    Achievements.Unlock("ACHIEVEMENT_SPEED_TIME_ID");
                }
                if (jumpCount == 0 && sScore > 100)
                {
                    Achievements.Unlock("ACHIEVEMENT_CLASSIC_SCORE_ID");
                }
                break;
            case "Cooperation":
                int cooTime = Convert.ToInt32(LevelManager.elaspedTime);
                int cooDist = Convert.ToInt32(Player.accDistance);
                // Shows "P1" when Player.dieOf is set and "P2" otherwise, on the panel's third
                // line.
                string cooRole = Player.dieOf ? "P1" : "P2";
                // Same formula as Classic: whole hundred-and-twos of distance minus 1.3 points per
                // second.
                int cooScore = Convert.ToInt32(cooDist / 102 - cooTime * 1.3f);
                cooperation.gameObject.SetActive(true);
                cooperation.Find("Line1/Value1").GetComponent<Text>().text = cooTime.ToString();
                cooperation.Find("Line2/Value2").GetComponent<Text>().text = cooDist.ToString();
                cooperation.Find("Line3/Value3").GetComponent<Text>().text = cooRole;
                ScoreAnimation(cooScore);
                ScoreSave(cooScore, "Cooperation");
                DataHelper.Counter("PlaytimesCooperation", 1);
                Achievements.Unlock("ACHIEVEMENT_COOPERATION_PLAYTIMES_ID", PlayerPrefs.GetInt("PlaytimesCooperation"), 0.1f);
                if (cooScore >= 10000)
                {
                    Achievements.Unlock("ACHIEVEMENT_COOPERATION_SCORE_ID");
                }
                if (cooTime >= 300)
                {
                    Achievements.Unlock("ACHIEVEMENT_COOPERATION_TIME_ID");
                }
                break;
            case "Versus":
                // × marks a player whose dieOf is set and ○ one whose dieOf is not. Versus saves
                // no record and reports no leaderboard score.
                string P1Role = Player1.dieOf ? "P1 ×" : "P1 ○";
                string P2Role = Player2.dieOf ? "P2 ×" : "P2 ○";
                versus.gameObject.SetActive(true);
                score.text = P1Role + "\n" + P2Role;
                DataHelper.Counter("PlaytimesVersus", 1);
                Achievements.Unlock("ACHIEVEMENT_VERSUS_PLAYTIMES_ID", PlayerPrefs.GetInt("PlaytimesVersus"), 0.1f);
                break;
            default:
                break;
        }
    }

    void ScoreAnimation(int score)
    {
        // The tween works on a local copy, so the parameter keeps its value. From() makes the
        // tween start at 0 and end at the score over 2.2 seconds at linear speed. OnUpdate writes
        // each step to the text, so 135 climbs at about 61 per second.
        int scoreClone = score;
        DOTween.To(() => scoreClone
        , x => scoreClone = x
        , 0, 2.2f)
        .From()
        .OnUpdate(() =>
        {
            this.score.text = scoreClone.ToString();
        })
        .SetEase(Ease.Linear);
    }

    void ScoreSave(int score, string gameMode)
    {
        string key = gameMode + "Score";
        // A missing key reads as 0, so with no stored best only a positive score sets a record. A
        // tie never replaces the stored best.
        int originalScore = PlayerPrefs.GetInt(key, 0);
        if (score > originalScore)
        {
            PlayerPrefs.SetInt(key, score);
            crashed.SetActive(false);
            newRecord.SetActive(true);
            // The best is saved locally even when offline; it is sent to the leaderboard only when
            // the user is authenticated.
            if (Social.localUser.authenticated)
            {
                UpdateLeaderboard(score, gameMode);
            }
        }
    }

    void UpdateLeaderboard(int score, string gameMode)
    {
        // Same mapping as DataHelper.NameConvert. Any other mode keeps the empty ID.
        string leaderboardId = string.Empty;
        switch (gameMode)
        {
            case "Classic":
                leaderboardId = "LEADERBOARD_CLASSIC_ID";
                break;
            case "Speed":
                leaderboardId = "LEADERBOARD_SPEED_ID";
                break;
            case "Cooperation":
                leaderboardId = "LEADERBOARD_COOPERATION_ID";
                break;
            default:
                break;
        }
        // The score is widened to the long that ReportScore takes. The result callback is ignored.
        Social.ReportScore(Convert.ToInt64(score), leaderboardId, (bool success) => { });
    }
}
