/*
 * Constructing an instance subscribes its three empty handlers to SOOMLA world-completion,
 * mission-completion and reward-given events.
 */
using UnityEngine;

using Soomla;
using Soomla.Levelup;
using Soomla.Store;


public class LevelUpEventHandler {
	
	/// <summary>
	/// Each new instance adds its own subscriptions, which nothing here removes.
	/// </summary>
	public LevelUpEventHandler() {
		LevelUpEvents.OnWorldCompleted += onWorldCompleted;
		LevelUpEvents.OnMissionCompleted += onMissionCompleted;
		CoreEvents.OnRewardGiven += onRewardGiven;
	}
		
	public void onWorldCompleted(World world){
	}
		
	public void onMissionCompleted(Mission mission) {
	}

	public void onRewardGiven(Reward reward) {
	}
}
