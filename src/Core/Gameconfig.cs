/*
 * Restores two player options from PlayerPrefs when the scene starts and lets UI callbacks change
 * them. The Vibrate object's visibility follows the integer key "Vibrate", which counts as on when
 * missing. The language comes from the saved "Language" string or, on first run, from the system
 * language. The flag button for the current language is then highlighted.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace Core
{
    class GameConfig : MonoBehaviour
    {
        public GameObject Vibrate;
		public Transform Chinese;
		public Transform English;
		public Transform Japanese;

        void Start()
        {
            InitalVibrate();
			InitalLanguage ();
        }

        void InitalVibrate()
        {
            // A missing key reads as 1, so only a 0 stored by SetVibrate hides the object.
            if (PlayerPrefs.GetInt("Vibrate", 1) == 0)
            {
                Vibrate.SetActive(false);
            }
        }

        /// <summary>
        /// Passing false hides the object and stores 0, and passing true shows it and stores 1, so
        /// the next Start restores the same state.
        /// </summary>
        public void SetVibrate(bool active)
        {
			bool isVibrate = true;
            if (!active)
            {

                Vibrate.SetActive(false);
                PlayerPrefs.SetInt("Vibrate", 0);
            }
            else if (active == isVibrate)
            {
                Vibrate.SetActive(true);
                PlayerPrefs.SetInt("Vibrate", 1);
            }
        }

		void InitalLanguage()
		{
			string playerLanguage = PlayerPrefs.GetString ("Language");
			// GetString returns an empty string for a missing key, so this block runs only until a
			// language has been saved; after that CurrentLanguage is used as it stands.
			if (playerLanguage == string.Empty) {
				string systemLanguage = Application.systemLanguage.ToString ();

				// All three Chinese variants become the single name "Chinese", because the enum's
				// ToString would give names such as "ChineseSimplified".
				if (Application.systemLanguage == SystemLanguage.Chinese ||
				    Application.systemLanguage == SystemLanguage.ChineseSimplified ||
				    Application.systemLanguage == SystemLanguage.ChineseTraditional) {
					systemLanguage = "Chinese";
				}
				
				// A system language with no localization data falls back to English. Either way
				// the choice is saved, so later starts skip this block.
				if (LocalizationManager.HasLanguage (systemLanguage)) {
					LocalizationManager.CurrentLanguage = systemLanguage;
					PlayerPrefs.SetString ("Language", systemLanguage);
				} else {
					LocalizationManager.CurrentLanguage = "English";
					PlayerPrefs.SetString ("Language", "English");
				}
			}

			//Initial Options State
			switch (LocalizationManager.CurrentLanguage) {
				// Each case swaps in that language's flag sprite and activates the first child of
				// that language's button.
				case "English":
					English.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Options/Flag_America");
					English.GetChild(0).gameObject.SetActive(true);
					break;
				case "Chinese":
					Chinese.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Options/Flag_China");
					Chinese.GetChild(0).gameObject.SetActive(true);
					break;
				case "Japanese":
					Japanese.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Options/Flag_Japan");
					Japanese.GetChild(0).gameObject.SetActive(true);
					break;
				// Any other current language highlights the English button.
				default:
					English.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Options/Flag_America");
					English.GetChild(0).gameObject.SetActive(true);
					break;
			}
		}

		/// <summary>
		/// This only stores the name in PlayerPrefs and does not set CurrentLanguage itself.
		/// </summary>
		public void SetLanguage(string languageName)
		{
				PlayerPrefs.SetString ("Language", languageName);
		}
    }
}
