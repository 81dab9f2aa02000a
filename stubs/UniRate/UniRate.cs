// Plain stand-in for the UniRate rating-prompt plug-in: counts significant events and prints its prompt at the threshold.
using UnityEngine;

public class UniRate {
	private static UniRate _instance;
	public static UniRate Instance { get { return _instance ?? (_instance = new UniRate()); } }

	public int eventsUntilPrompt = 3;
	public int eventCount;

	public void LogEvent(bool canPrompt) {
		eventCount++;
		if (canPrompt && eventCount >= eventsUntilPrompt) {
			eventCount = 0;
			Debug.Log("UniRate: Enjoying the game? Please rate it.");
		}
	}
}
