using System;
using UnityEngine;

/// <summary>
/// Only an overridable init hook; the base body does nothing.
/// </summary>
[Serializable]
public class DailyRewards : MonoBehaviour
{
	// MainMenu grants the 7-day gift itself; nothing says what else init would start.
	public virtual void init()
	{
	}
}
