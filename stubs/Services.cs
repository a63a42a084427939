// Stand-ins for the ad service and the analytics service, which are not rebuilt: each prints what it
// was asked to show or send.
using System;

public static class AdService {
	public static void ShowInterstitial() => Console.WriteLine("ad service: interstitial ad shown");
}

public static class AnalyticsService {
	public static void SendEvent(string name) => Console.WriteLine("analytics service: event " + name + " sent");
}
