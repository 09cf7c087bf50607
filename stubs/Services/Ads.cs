// Stand-in for Unity Ads: remembers initialisation and reports a shown ad; not the real ad service.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized;
        }

        public static void Show()
        {
            if (initialized)
            {
                Engine.Report("ad shows");
            }
        }

        internal static void Reset()
        {
            initialized = false;
        }
    }
}
