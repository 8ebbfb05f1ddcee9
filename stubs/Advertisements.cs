// Stand-in for Unity Ads: not the service; there is none here, so Show only prints a line.
using System;

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static void Show() { Console.WriteLine("Advertisement.Show: an ad was shown (no ad service here)"); }
	}
}
