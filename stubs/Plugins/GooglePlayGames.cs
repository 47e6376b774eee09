// Plain stand-in for the Google Play Games sign-in plug-in: the local Social platform of the UnityEngine stand-in.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static PlayGamesPlatform Activate() {
			PlayGamesPlatform p = new PlayGamesPlatform();
			Social.Active = p;
			return p;
		}
	}
}
