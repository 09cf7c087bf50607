using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes border state, level and player status on screen every frame.
/// </summary>
public class DebugTracker : MonoBehaviour {

    private Text text;

	// Use this for initialization
	void Start () {
        text = transform.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        text.text = GetInfo("Status", ScreenBorder.status)
            + GetInfo("Isolated", ScreenBorder.isolatedActivity)
            + GetInfo("Opposite", ScreenBorder.oppositeActivity)
            + GetInfo("Beside", ScreenBorder.besideActivity)
            + LevelManager.level + "\n"
            + Player.status;
    }

    private string GetInfo<T>(string name, T source) where T : System.Collections.IEnumerable
    {
        string output = string.Concat(name, ": ");
        // Dictionaries with string values print as key_value pairs; anything else prints each
        // item.
        if (source is Dictionary<string, string>)
        {
            foreach (KeyValuePair<string, string> pair in (source as Dictionary<string, string>))
            {
                output += pair.Key + '_' + pair.Value + " ";
            }
        }
        else
        {
            foreach (var pair in source)
            {
                output += pair + " ";
            }
        }
        output += "\n";
        return output;
    }
}
