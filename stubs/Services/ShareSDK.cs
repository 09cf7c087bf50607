// Stand-in for ShareSDK: the share list reports the content it would share; not the real SDK.
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo,
        WeChat,
        QQ,
        Facebook,
        Twitter
    }

    public enum ContentType
    {
        Auto,
        Text,
        Image,
        Webpage
    }

    public class ShareContent
    {
        public string text;
        public string imageUrl;
        public string title;
        public string url;
        public int shareType;

        public void SetText(string value)
        {
            text = value;
        }

        public void SetImageUrl(string value)
        {
            imageUrl = value;
        }

        public void SetTitle(string value)
        {
            title = value;
        }

        public void SetUrl(string value)
        {
            url = value;
        }

        public void SetShareType(int value)
        {
            shareType = value;
        }
    }

    public class ShareSDK : MonoBehaviour
    {
        // null platforms: every platform is listed.
        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            string list = platforms == null ? "all platforms" : string.Join(", ", platforms);
            // Nothing is shown or posted; ShareSDK itself opens a menu of the platforms at x, y
            // for the player to share to.
            Engine.Report("share list (" + list + ") at " + x + "," + y + ": title \"" + content.title
                + "\", text \"" + content.text + "\", image " + content.imageUrl + ", url " + content.url
                + ", type " + (ContentType)content.shareType);
        }
    }
}
