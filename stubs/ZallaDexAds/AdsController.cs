// Stand-in for the maker's ads SDK (ZallaDexAds): no ads here; the offerwall rewards only when a test calls Reward.
using System;
using UnityEngine;

namespace ZallaDexAds
{
	public static class AdsController
	{
		public static void BilOsanaShowADS(bool a, bool b) { }
		public static void SyviRixShowADS() { }
		public static void SyviRixShowADS(bool a, bool b, bool c) { }
	}

	public class OfferwallButton : MonoBehaviour
	{
		static Action<int> gemCallback;

		public static void SetGemCallback(Action<int> callback) { gemCallback = callback; }

		public static void Reward(int gem)
		{
			if (gemCallback != null)
				gemCallback(gem);
		}
	}
}
