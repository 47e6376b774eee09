// Replacement for Soomla Core: the reward type and the core events the scripts name.
using System;

namespace Soomla {
	public class Reward {
	}

	public static class CoreEvents {
		public static Action<Reward> OnRewardGiven;
	}
}
