/*
 * Drives the title screen and scene flow. Awake initializes ads, shows the app version, unlocks
 * Classic and Speed, and sets the Cooperation and Versus unlock flags from store receipts.
 * GameInfo's isPlayed flag is set by BackHome, so Start can skip ahead and replay the panel tweens
 * for returning players. EnterMode records the mode in GameInfo so Retry can reload it, and it
 * routes the first visit to each mode through the Hints scene.
 */
using System;
using Core;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using DG;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    public Transform pageTarget;
    public Transform funcTarget;
	public Transform gameVersion;


	void Awake()
	{
		
		if (Advertisement.isSupported) {
			Advertisement.Initialize("YOUR_ADS_GAME_ID");
		}
	

		GetGameVersion (); 
		// These two modes are unlocked on every launch, with no receipt check.
		PlayerPrefs.SetInt ("ClassicisUnlock", 1);
		PlayerPrefs.SetInt ("SpeedisUnlock", 1);

		var productcoop = IAPButton.IAPButtonStoreManager.Instance.GetProduct("unlock_cooperation");
		var productvs = IAPButton.IAPButtonStoreManager.Instance.GetProduct("unlock_versus");

		if (productcoop.hasReceipt)
		{
			PlayerPrefs.SetInt ("CooperationisUnlock", 1);
		}

		if (productvs.hasReceipt)
		{
			PlayerPrefs.SetInt ("VersusisUnlock", 1);
		}

		var productRemoveAds = IAPButton.IAPButtonStoreManager.Instance.GetProduct("remove_ads");
		// The achievement needs receipts for all three products.
		if (productcoop.hasReceipt && productvs.hasReceipt && productRemoveAds.hasReceipt) {
			Com.GARVABEX.Unity.Net.Achievements.Unlock("YOUR_ACHIEVEMENT_ID");
		}
	}	

	void Start()
	{
		if (GameInfo.Instance.isPlayed)
		{
			// Moves the page 1920 local units up and sets the same grey that BackHome fades the
			// camera to, so the title screen continues from the state that fade left.
			pageTarget.localPosition += Vector3.up * 1920;
			Camera.main.backgroundColor = new Color32(127,127,127,255);
			DOTweenAnimation[] tweens = funcTarget.GetComponentsInChildren<DOTweenAnimation>();

			foreach (DOTweenAnimation tween in tweens)
			{
				tween.DOPlay();
			}
		}
	}

    public void EnterMode(string scene)
    {
		GameInfo.Instance.lastPlayedMode = scene;

		// The isGuide key is written on the first call, so each mode shows Hints once and later
		// calls load the mode directly.
		if (PlayerPrefs.HasKey(scene + "isGuide"))
		{
			// Versus first loads its base scene, which replaces the current one, then adds V1 and
			// V2 on top of it.
			if (scene == "Versus") {
				SceneManager.LoadScene (scene);
				SceneManager.LoadScene ("V1", LoadSceneMode.Additive);
				SceneManager.LoadScene ("V2", LoadSceneMode.Additive);
			} else {
				SceneManager.LoadScene (scene);
			}
		}
		else
		{
			PlayerPrefs.SetInt(scene + "isGuide",1);
			SceneManager.LoadScene("Hints");
		}
        
    }

    public void Retry()
    {
        // Clears every tween before the reload so none keep targeting objects from the scene being
        // unloaded.
        DOTween.Clear();
        if (GameInfo.Instance.lastPlayedMode == "Versus")
        {
			SceneManager.LoadScene (GameInfo.Instance.lastPlayedMode);
			SceneManager.LoadScene ("V1", LoadSceneMode.Additive);
			SceneManager.LoadScene ("V2", LoadSceneMode.Additive);
        }
        else
        {
			SceneManager.LoadScene (GameInfo.Instance.lastPlayedMode);
        }
    }


    public void BackHome()
    {
        DOTween.Clear();
        // Set before Title loads so that Start there takes the returning-player path.
        GameInfo.Instance.isPlayed = true;
        GameObject.FindWithTag("UI").GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        Camera.main.DOColor(new Color32(127,127,127,255), 0.5f).OnComplete(()=>{ SceneManager.LoadScene("Title"); });
    }

    public void PauseGame(GameObject uiTarget)
    {
		// Time scale is rounded to an integer: 1 pauses by showing the menu and freezing time, 0
		// resumes, and any other value, for example 2, does nothing.
		switch(Convert.ToInt32(Time.timeScale))
        {
            case 1:
                uiTarget.SetActive(true);
                Time.timeScale = 0;
                uiTarget.GetComponent<DOTweenAnimation>().DORestart();
                break;
            case 0:
                uiTarget.SetActive(false);
                Time.timeScale = 1;
                break;
            default:
                break;
        }
    }

	void GetGameVersion()
	{
		gameVersion.GetComponent<Text> ().text = Application.version;
	}

}
