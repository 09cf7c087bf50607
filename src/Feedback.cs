/*
 * Toggles a report mark on this object: a white child image turns orange and a PlayerPrefs key
 * named after the GameObject is set to 1, while any other colour reverts to white and deletes the
 * key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Feedback : MonoBehaviour {

    public void Report()
    {
        Image bg = GetComponentInChildren<Image>();
        string bn = name;

        if (bg.color == Color.white)
        {
			bg.color = new Color32(255,192,0,255);
			PlayerPrefs.SetInt(bn,1);
        }
        else
        {
            bg.color = Color.white;
			PlayerPrefs.DeleteKey(bn);
        }
    }

}
