using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Mode menu: sets the unlock look and shows saved scores and ranks.
/// </summary>
public class UIGameMode : MonoBehaviour
{
	void Start ()
    {
        // "Normal" matches no case, so this only applies unlocks that are already saved.
        UnlockCheck("Normal");
        PlayerDataInitial();
    }

    public static void PlayerDataInitial()
    {
        Dictionary<string, string[]> dataObj = new Dictionary<string, string[]>()
        {
            { GC.MODE_CLASSIC, new string[] { GC.SAVE_SCORE, GC.SAVE_WORLD_RANK } },
            { GC.MODE_SPEED, new string[] { GC.SAVE_SCORE, GC.SAVE_WORLD_RANK } },
            { GC.MODE_COOPERATION, new string[] { GC.SAVE_SCORE, GC.SAVE_WORLD_RANK } },
            { GC.MODE_VERSUS, new string[] { GC.SAVE_WINS_RATE,GC.SAVE_WINS } }
        };

        foreach (KeyValuePair<string, string[]> pair in dataObj)
        {
            //Load Mode Data
            var modeData = GameObject.FindWithTag(pair.Key).transform.Find(GC.OBJECT_UNLOCK);
            // PlayerPrefs keys join mode and field, such as "ClassicScore"; Versus keeps its win
            // rate and wins.
            int scoreOrWR = PlayerPrefs.GetInt(pair.Key + pair.Value[0], 0);
            int infoData = PlayerPrefs.GetInt(pair.Key + pair.Value[1], 0);

            //Infomation Settings
            if (scoreOrWR == 0)
            {
                modeData.GetChild(0).GetComponentInChildren<Text>().DOFade(0f, 1.5f).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                modeData.GetChild(0).GetComponentInChildren<Text>().text = scoreOrWR.ToString();
                // A rank of 0 shows "---".
                modeData.GetChild(1).GetComponentInChildren<Text>().text = infoData == 0 ? "---" : infoData.ToString();
                InfomationSlider(modeData.GetChild(0).GetComponent<CanvasGroup>(),
                                      modeData.GetChild(1).GetComponent<CanvasGroup>());
            }
        }
    }

    public void UnlockCheck(string unlockMode)
    {
        switch (unlockMode)
        {
            // Only Cooperation and Versus are saved as unlocked here.
            case GC.MODE_COOPERATION:
                PlayerPrefs.SetInt(GC.MODE_COOPERATION + GC.SAVE_IS_UNLOCK, 1);
                break;
            case GC.MODE_VERSUS:
                PlayerPrefs.SetInt(GC.MODE_VERSUS + GC.SAVE_IS_UNLOCK, 1);
                break;
        }

        Dictionary<string, string> modeDataObj = new Dictionary<string, string>()
        {
            { GC.MODE_CLASSIC, GC.SAVE_IS_UNLOCK },
            { GC.MODE_SPEED, GC.SAVE_IS_UNLOCK },
            { GC.MODE_COOPERATION, GC.SAVE_IS_UNLOCK },
            { GC.MODE_VERSUS, GC.SAVE_IS_UNLOCK }
        };

        foreach (KeyValuePair<string, string> pair in modeDataObj)
        {
            // Keys that are absent read as 0, so those modes keep the locked look.
            if (PlayerPrefs.GetInt(pair.Key + pair.Value) == 1)
            {
                //Tag Objects
                var modeObject = GameObject.FindWithTag(pair.Key);

                //Object Settings
                modeObject.GetComponent<Image>().color = new Color32(255, 192, 0, 255);
                modeObject.transform.Find(GC.OBJECT_UNLOCK).gameObject.SetActive(true);
                modeObject.transform.Find(GC.OBJECT_LOCKED).gameObject.SetActive(false);
                modeObject.transform.Find(GC.OBJECT_HEADER).GetComponent<Image>().color = new Color32(45, 45, 45, 255);
                modeObject.transform.Find(GC.OBJECT_HEADER).GetComponentInChildren<Text>().color = new Color32(255, 192, 0, 255);
            }
        }
    }

    //----Infomation Slider----
    private static void InfomationSlider(CanvasGroup a, CanvasGroup b)
    {
        var seq = DOTween.Sequence();
        seq.Append(a.DOFade(0f, 2f));
        seq.Append(b.DOFade(1f, 2f));
        // Yoyo swaps the two panels back and forth every 4 seconds, endlessly.
        seq.SetLoops(-1, LoopType.Yoyo);
    }
}
