/*
 * Opens the Google Play store page for the configured app ID, built by appending that ID to the
 * market link prefix.
 */
using System;
using UnityEngine;

namespace Com.GARVABEX.Unity.Net
{
    public class Rate : MonoBehaviour
    {
        public string GoogleplayId;
        public string GoogleplayLink = "market://details?id=";

        public void OpenWeb()
        {
            // An empty ID throws before any URL is opened.
            if (GoogleplayId == string.Empty)
            {
                throw new NullReferenceException("Googleplay ID");
            }
            string rateLink;
            rateLink = GoogleplayLink + GoogleplayId;
            Application.OpenURL(rateLink);
        }
    }
}
