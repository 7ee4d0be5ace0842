using System;
using UnityEngine;

// The coin balance, kept in PlayerPrefs under the key it is made with.
public class PointsManager
{
	private string key;

	public PointsManager(string key, string pendingKey)
	{
		this.key = key;
	}

	public virtual int GetPoints()
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public virtual void AwardPoints(int points)
	{
		PlayerPrefs.SetInt(key, GetPoints() + points);
		PlayerPrefs.Save();
	}

	public virtual void SpendPoints(int points)
	{
		AwardPoints(-points);
	}
}
