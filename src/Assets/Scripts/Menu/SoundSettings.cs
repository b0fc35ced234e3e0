/*
 * Pushes the stored sfx and music volumes into MasterAudio's master and playlist volumes.
 */
using DarkTonic.MasterAudio;

namespace SystemSettings
{
	public static class SoundSettings
	{
		public static void updateVolume ()
		{
			MasterAudio.MasterVolume = SettingData.instance.sfxVolume;
			MasterAudio.PlaylistMasterVolume = SettingData.instance.musicVolume;
		}
	}
}
