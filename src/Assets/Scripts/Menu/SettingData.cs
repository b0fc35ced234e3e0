/*
 * Shared settings, made on first access with English, half movement speed and sensitivity, and
 * full volumes; Reset replaces them with a fresh default instance.
 */
namespace SystemSettings
{
	public class SettingData
	{
		private static SettingData _instance;

		public string language = "en";
		public float movespeed = 0.5f;
		public float sensitivity = 0.5f;
		public float sfxVolume = 1f;
		public float musicVolume = 1f;
		public System.Action onLanguageUpdate;

		public static SettingData instance
		{
			get
			{
				if (_instance == null)
					_instance = new SettingData ();
				return _instance;
			}
		}

		public static void Reset ()
		{
			_instance = new SettingData ();
		}
	}
}
