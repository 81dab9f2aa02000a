// Plain stand-in for the Chartboost SDK: no ad network, showing an ad prints a line.
using UnityEngine;

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");
		private readonly string name;
		public CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost {
		public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost interstitial shown (" + location + ")"); }
		public static void showMoreApps(CBLocation location) { Debug.Log("Chartboost More Games shown (" + location + ")"); }
	}
}
