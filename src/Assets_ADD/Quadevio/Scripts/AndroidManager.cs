/*
 * The phone's answers each land in one field read later: Order sets Resulte, Exchangecode sets
 * ExchangeCodeResult, SubmitPlayerNameFunc sets TempMyPlayerName and ParseJson keeps the ranking
 * Hash. The ranking getters read only what the latest ParseJson kept, so it must run before them.
 */
using System;
using Boo.Lang;
using UnityEngine;

// The game's bridge to the phone's Java side. The phone answers by UnitySendMessage to this object,
// calling the method named by the second argument of CallJavaFunc.
[Serializable]
public class AndroidManager : MonoBehaviour
{
	/// <summary>
	/// STATE_PENDING until an Order answer replaces it.
	/// </summary>
	public string Resulte = "STATE_PENDING";
	public string ExchangeCodeResult = "-3";
	public string TempMyPlayerName = string.Empty;
	private Hash rankInfo;

	public static AndroidManager GetInstance()
	{
		// Found by name, so the object must keep the name AndroidManager that the phone's messages
		// address; a new one outlives scene loads.
		GameObject manager = GameObject.Find("AndroidManager");
		if (manager == null)
		{
			manager = new GameObject("AndroidManager");
			manager.AddComponent<AndroidManager>();
			DontDestroyOnLoad(manager);
		}
		return manager.GetComponent<AndroidManager>();
	}

	public virtual void CallJavaFunc(string funcName, string arg)
	{
		using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			activity.Call(funcName, arg);
		}
	}

	public virtual void ShowToast(string text)
	{
		CallJavaFunc("showToast", text);
	}

	public virtual void Order(string result)
	{
		Resulte = result;
	}

	public virtual void Exchangecode(string result)
	{
		ExchangeCodeResult = result;
	}

	public virtual void SubmitPlayerNameFunc(string playerName)
	{
		TempMyPlayerName = playerName;
	}

	// Keeps the ranking answer; an empty or failed one leaves none.
	public virtual void ParseJson(string text)
	{
		try
		{
			rankInfo = JSONParse.JSONParse(text) as Hash;
		}
		catch (Exception e)
		{
			Debug.Log("rank answer: " + e.Message);
			rankInfo = null;
		}
	}

	public virtual string getRankInfoResultCode()
	{
		// Gives -1 when no answer was kept or its code is not a string.
		return rankInfo != null && rankInfo["code"] is string ? (string)rankInfo["code"] : "-1";
	}

	public virtual int getPlayersCount(string list)
	{
		UnityScript.Lang.Array players = rankInfo != null ? rankInfo[list] as UnityScript.Lang.Array : null;
		return players != null ? players.Count : 0;
	}

	public virtual string getPlayerInfo(string list, int row, int field)
	{
		// Expects a kept answer holding the list, row below getPlayersCount(list) and a string at
		// field; otherwise the indexing or casts throw.
		return (string)((UnityScript.Lang.Array)((UnityScript.Lang.Array)rankInfo[list])[row])[field];
	}
}
