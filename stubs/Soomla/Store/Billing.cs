// Billing stand-in for the market: no money changes hands; it answers unpaid unless a test sets it paid.
using System.Globalization;
using UnityEngine;

namespace Soomla.Store {
	public static class Billing {
		private static bool paid;

		// Only tests call this.
		public static void SetPaid(bool isPaid) {
			paid = isPaid;
		}

		internal static bool Purchase(string productId, double price) {
			Debug.Log("[billing] purchase " + productId + " " + price.ToString(CultureInfo.InvariantCulture) + ": " + (paid ? "paid" : "unpaid"));
			return paid;
		}
	}
}
