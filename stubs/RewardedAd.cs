// Stand-in for the rewarded-ad service: an ad is loaded, then shown and watched to the end, once.
using System;

namespace Ads
{
	public class RewardedAd
	{
		bool loaded;

		public void Load()
		{
			loaded = true;
			Console.WriteLine("[Ads] rewarded ad loaded");
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// Calls back true when the ad was watched to the end, false when none was loaded.
		public void Show(Action<bool> onFinished)
		{
			if (!loaded)
			{
				Console.WriteLine("[Ads] no ad loaded");
				if (onFinished != null)
					onFinished(false);
				return;
			}
			loaded = false;
			Console.WriteLine("[Ads] rewarded ad shown, watched to the end");
			if (onFinished != null)
				onFinished(true);
		}
	}
}
