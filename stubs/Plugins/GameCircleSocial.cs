// Plain stand-in for the Amazon GameCircle sign-in plug-in: the local Social platform of the UnityEngine stand-in.
using UnityEngine.SocialPlatforms;

public class GameCircleSocial : Local
{
	static GameCircleSocial instance;

	public static GameCircleSocial Instance {
		get {
			if (instance == null) instance = new GameCircleSocial();
			return instance;
		}
	}
}
