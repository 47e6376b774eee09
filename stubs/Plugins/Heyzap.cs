// Plain stand-in for the Heyzap ads plug-in: no ads are served; each action is printed as "[ads] ...".
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		public const int AMAZON = 1 << 3;

		public static void Start(string publisherId, int flags) {
			Debug.Log("[ads] start " + publisherId + " flags " + flags);
		}
	}

	public class HZBannerShowOptions
	{
		public string Position = "bottom";
	}

	public static class HZBannerAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener l) {
			listener = l;
		}

		// A shown banner loads at once.
		public static void ShowWithOptions(HZBannerShowOptions options) {
			Debug.Log("[ads] banner shown at " + options.Position);
			listener?.Invoke("loaded", "default");
		}

		public static void Hide() {
			Debug.Log("[ads] banner hidden");
		}

		public static void Destroy() {
			Debug.Log("[ads] banner destroyed");
		}

		// Host member: the user clicks the banner.
		public static void ReportClick() {
			Debug.Log("[ads] banner click");
			listener?.Invoke("click", "default");
		}
	}

	public static class HZInterstitialAd
	{
		static bool fetched;

		/// <summary>
		/// An interstitial becomes available at once here, whereas the real plug-in fetches one
		/// over the network. One Show uses it up, so IsAvailable stays false until the next Fetch.
		/// </summary>
		public static void Fetch() {
			Debug.Log("[ads] interstitial fetched");
			fetched = true;
		}

		public static bool IsAvailable() {
			return fetched;
		}

		public static void Show() {
			Debug.Log("[ads] interstitial shown");
			fetched = false;
		}
	}

	public class HZIncentivizedShowOptions
	{
		public string IncentivizedInfo;
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener l) {
			listener = l;
		}

		// The ad plays to its end at once.
		public static void ShowWithOptions(HZIncentivizedShowOptions options) {
			Debug.Log("[ads] incentivized ad played " + options.IncentivizedInfo);
			listener?.Invoke("incentivized_result_complete", "default");
		}
	}
}
