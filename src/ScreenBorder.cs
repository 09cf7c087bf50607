using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Tracks which screen borders are in use and which pairs of free borders remain.
/// </summary>
public class ScreenBorder : MonoBehaviour {

    //----Property----
    public static Dictionary<string, string> besideActivity
    {
        get
        {
            Dictionary<string, string> source = new Dictionary<string, string>()
            {
                { "Up", "Left" },
                { "Right", "Up" },
                { "Left", "Down" },
                { "Down", "Right" },
            };
            return PairRelationFilter(source);
        }
    }
    public static Dictionary<string, string> oppositeActivity
    {
        get
        {
            Dictionary<string, string> source = new Dictionary<string, string>()
            {
                { "Up", "Down" },
                { "Left", "Right" }
            };
            return PairRelationFilter(source);
        }
    }
    /// <summary>
    /// A border is free when it is not the landing border and its status is false.
    /// </summary>
    public static List<string> isolatedActivity
    {
        get
        {
            //散耜趼傺薹肮
            Dictionary<string, bool> isolatedList = new Dictionary<string, bool>(status);

            //蛹憿璶謑暞趼傺趼硐
            foreach (KeyValuePair<string, bool> pair in status)
            {
                if (pair.Key == Player.currentLanding.name || pair.Value)
                {
                    isolatedList.Remove(pair.Key);
                }
            }

            return new List<string>(isolatedList.Keys);
        }
    }

    //謑暞伺喞
    public static Dictionary<string, bool> status;

    void Start () {

        // Keys must match the border names used by Player.currentLanding and the pair tables.
        status = new Dictionary<string, bool>()
        {
            {"Up", false },
            {"Down", false },
            {"Left", false },
            {"Right", false }
        };
    }

    /// <summary>
    /// Keeps a pair only if both of its ends are free borders.
    /// </summary>
    private static Dictionary<string, string> PairRelationFilter(Dictionary<string, string> data)
    {
        Dictionary<string, string> resultsData = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> pair in data)
        {
            // Rebuilds the free list for each check, up to two times per pair.
            if (isolatedActivity.Contains(pair.Key) && 
                isolatedActivity.Contains(pair.Value))
            {
                resultsData.Add(pair.Key, pair.Value);
            }
        }
        return resultsData;
    }

}
