using System;

public class GlobalData
{
	public static int BaseWidth = 1280;
	public static int BaseHeight = 720;
	public static bool isLite = false;
	public static bool isAmazon = false;

	// The game's server: the ranking and the era packs.
	public static string ServerURL = "http://127.0.0.1:47157/";
	public static string RankURL = ServerURL + "rank";
	public static string ObbURL = ServerURL + "obb/";
}
