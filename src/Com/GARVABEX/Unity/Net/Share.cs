/*
 * Opens the ShareSDK platform picker with fixed share content. Start caches the required ShareSDK
 * component and creates the content object. Publish fills in the text, image, title, link and
 * webpage type, then shows the list, so Publish can only be used after Start has run.
 */
using cn.sharesdk.unity3d;
using UnityEngine;

namespace com.GARVABEX.Unity.Net
{
    /// <summary>
    /// Unity adds a ShareSDK component with this one, so GetComponent in Start finds it.
    /// </summary>
    [RequireComponent(typeof(ShareSDK))]
    public class Share : MonoBehaviour
    {
        private const string SHARE_TITLE = "RUNAWAY";

        private const string SHARE_TEXT = "Please say something.";

        private const string SHARE_IMAGE_URL = "Assets/Resources/UI/Icon/Runaway.png";

        private const string SHARE_URL = "www.game-studio.example";

        private ShareSDK ssdk;

        private ShareContent content;

        void Start()
        {
            ssdk = GetComponent<ShareSDK>();

            content = new ShareContent();
        }

        /// <summary>
        /// Rewrites the same content object on every publish, so each share carries these constant
        /// values.
        /// </summary>
        void CustomizeShareContent()
        {
            content.SetText(SHARE_TEXT);
            content.SetImageUrl(SHARE_IMAGE_URL);
            content.SetTitle(SHARE_TITLE);
            content.SetUrl(SHARE_URL);
            content.SetShareType((int)ContentType.Webpage);
        }

        public void Publish()
        {
            CustomizeShareContent();

            // The two 100 values are passed to ShowPlatformList as the menu's position.
            ssdk.ShowPlatformList(null, content, 100, 100);
        }
    }
}
