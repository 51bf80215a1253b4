// Stand-ins for the ad and analytics services: each prints what it was asked to do.
using System;

public class AdController
{
	public void ShowStaticAd()
	{
		Console.WriteLine("Ad: static ad shown");
	}
}

public class AnalyticsController
{
	public static AnalyticsController Instance = new AnalyticsController();

	public void SendEvent(string _category, string _action)
	{
		Console.WriteLine("Analytics: " + _category + " " + _action);
	}
}
