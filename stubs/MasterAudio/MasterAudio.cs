// Stand-in for the MasterAudio plug-in (DarkTonic.MasterAudio): no sound here; it keeps what was played and the volumes.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
		public static readonly List<string> playedSounds = new List<string>();
		public static string currentPlaylist;
		public static float MasterVolume { get; set; } = 1f;
		public static float PlaylistMasterVolume { get; set; } = 1f;

		/// <summary>
		/// Only records the name; MasterAudio plays the sound.
		/// </summary>
		public static bool PlaySoundAndForget(string sType, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0, string variationName = null)
		{
			playedSounds.Add(sType);
			return true;
		}

		public static void ChangePlaylistByName(string playlistName, bool start = true)
		{
			currentPlaylist = playlistName;
		}
	}
}
