// Stands in for the analytics service AnalyticsManager (game-over, weapon purchase and stat upgrade events).
// Nothing is sent; each event is recorded in Calls.
using System;
using System.Collections.Generic;

public static class AnalyticsManager
{
	public static List<string> Calls = new List<string>();

	public static void GameOver(string stage, int score, string weapon, int coin)
	{
		Calls.Add($"GameOver({stage}, {score}, {weapon}, {coin})");
	}

	public static void WeaponBuy(string weapon)
	{
		Calls.Add($"WeaponBuy({weapon})");
	}

	public static void UpgradeStats(Enum statsType)
	{
		Calls.Add($"UpgradeStats({statsType})");
	}
}
