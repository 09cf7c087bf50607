/*
 * Shows a Unity ad when the object starts, with a configured percent chance. Once the remove_ads
 * purchase has a receipt, no ad is shown.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace Com.GARVABEX.Unity.Net
{
    public class Ads : MonoBehaviour
    {
        /// <summary>
        /// Percent chance of showing an ad, set in the Inspector.
        /// </summary>
        public int probability;

        void Start()
        {
            Show(probability);
        }

        public void Show(int probability)
        {
            Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct("remove_ads");
            if (product != null && product.hasReceipt)
            {
                // A receipt lowers only this call's local copy; the probability field keeps its
                // value.
                probability = 0;
            }

            // Range(0, 100) gives 0 to 99. A probability of 30 shows an ad on about 30 of 100
            // ready calls, and 100 or more shows one on every ready call.
            if (Advertisement.IsReady() && Random.Range(0, 100) < probability)
            {
                Advertisement.Show();
            }
        }
    }
}
