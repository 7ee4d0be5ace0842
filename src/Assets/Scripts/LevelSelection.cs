using System;
using UnityEngine;

public class LevelSelection
{
	public static int[] LevelCount = new int[] { 24, 24, 24, 24, 24, 24, 24 };
	public static int[] LevelsUnlocked = new int[] { 24, 24, 24, 24, 24, 24, 24 };
	public static int[] LevelsNew = new int[] { 0, 0, 0, 0, 0, 0, 1 };
	public static string[] LevelPath = new string[] { "farwest_", "steam_", "industrial_", "diesel_", "modern_", "highspeed_", "future_" };
	public static string[] LevelButton = new string[] { "era_1", "era_2", "era_3", "era_4", "era_5", "era_6", "era_7" };

	// Level n of an era plays scene number n; levels past the twelfth need 2 stars more each.
	public static int[][] LevelNumbers = eraTable(n => n);
	public static int[][] LevelStarsNeeded = eraTable(n => n <= 12 ? 0 : 2 * (n - 12));

	public static int era_unlock_price = 5000;
	// speed down 2, speed down 1, normal speed, remove black train, remove cars, hint
	public static int[] PropCost = new int[] { 300, 200, 100, 500, 500, 1000 };
	// one speed for each six levels
	public static float[] TrainNormalSpeed = new float[] { 1.2f, 1.4f, 1.6f, 1.8f };
	public static int STAR_LEVEL_AWARD = 100;
	public static int GOLD_LEVEL_AWARD = 1;
	public static bool usesCoins = true;
	public static bool isWillTutorial;
	public static PointsManager coins_manager;

	private static int[][] eraTable(Func<int, int> level)
	{
		int[][] table = new int[LevelCount.Length][];
		for (int i = 0; i < table.Length; i++)
		{
			table[i] = new int[LevelCount[i]];
			for (int j = 0; j < LevelCount[i]; j++) table[i][j] = level(j + 1);
		}
		return table;
	}

	public static void goToAppStore()
	{
		Application.OpenURL("market://details?id=com.melrotia.traincrisis.mm");
	}
}
