/*
 * Keeps a label's text in the current language. While enabled, it listens to the settings'
 * language event and reapplies its key; an empty key leaves the text alone.
 */
using UnityEngine;

namespace TextLocalization
{
	public class LocalizedLabels : MonoBehaviour
	{
		public string key;

		void OnEnable ()
		{
			SystemSettings.SettingData.instance.onLanguageUpdate += Apply;
			Apply ();
		}

		void OnDisable ()
		{
			SystemSettings.SettingData.instance.onLanguageUpdate -= Apply;
		}

		public void changeText (string key)
		{
			this.key = key;
			Apply ();
		}

		void Apply ()
		{
			if (!string.IsNullOrEmpty (key))
				GetComponent<UILabel> ().text = Language.text (key);
		}
	}
}
