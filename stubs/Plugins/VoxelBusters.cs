// Plain stand-in for VoxelBusters Native Plugins (a device's native UI): prints what it would show; dialogs wait for the host to press a button.
using UnityEngine;
using VoxelBusters.NativePlugins.Sharing;

namespace VoxelBusters.NativePlugins.Sharing
{
	public enum eShareOptions
	{
		MESSAGE,
		MAIL,
		FB,
		TWITTER,
		WHATSAPP
	}

	public enum eShareResult
	{
		CLOSED
	}
}

namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
		public static readonly NativeUI UI = new NativeUI();
		public static readonly NativeSharing Sharing = new NativeSharing();
		public static readonly NativeUtility Utility = new NativeUtility();
	}

	public static class NPSettings
	{
		public static readonly ApplicationSettings Application = new ApplicationSettings();
	}

	public class ApplicationSettings
	{
		public string StoreIdentifier = "STORE_ID";
	}

	public class NativeUI
	{
		public delegate void MultipleButtonsAlertClosed(string buttonPressed);

		string[] openButtons;
		MultipleButtonsAlertClosed openCallback;

		/// <summary>
		/// Does nothing in this stub, so no popover point is set.
		/// </summary>
		public void SetPopoverPointAtLastTouchPosition() {
		}

		public void ShowAlertDialogWithMultipleButtons(string title, string message, string[] buttons, MultipleButtonsAlertClosed callback) {
			Debug.Log("[native] dialog: " + title + " / " + message + " [" + string.Join("|", buttons) + "]");
			openButtons = buttons;
			openCallback = callback;
		}

		// Host member: presses a button of the open dialog, which closes it and runs its callback.
		public bool Press(string buttonText) {
			if (openButtons == null || System.Array.IndexOf(openButtons, buttonText) < 0) return false;
			MultipleButtonsAlertClosed callback = openCallback;
			openButtons = null;
			openCallback = null;
			Debug.Log("[native] pressed " + buttonText);
			callback?.Invoke(buttonText);
			return true;
		}
	}

	public class NativeSharing
	{
		public delegate void SharingCompletion(eShareResult result);

		/// <summary>
		/// Nothing is shared, unlike on a device where the share sheet waits for the user. Both
		/// share methods call the callback at once with CLOSED.
		/// </summary>
		public void ShareScreenShot(string message, eShareOptions[] excludedOptions, SharingCompletion callback) {
			Debug.Log("[native] share: screenshot / " + message);
			callback?.Invoke(eShareResult.CLOSED);
		}

		public void ShareURL(string message, string url, eShareOptions[] excludedOptions, SharingCompletion callback) {
			Debug.Log("[native] share: " + message + " " + url);
			callback?.Invoke(eShareResult.CLOSED);
		}
	}

	public class NativeUtility
	{
		public void OpenStoreLink(string storeId) {
			Debug.Log("[native] store link " + storeId);
		}
	}
}
