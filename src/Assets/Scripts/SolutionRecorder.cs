using System;
using UnityEngine;

// The level's recorded solution: at each time, the object that was clicked.
[Serializable]
public class SolutionRecorder : MonoBehaviour
{
	public float[] times = new float[0];
	public GameObject[] objects = new GameObject[0];
	private int next = -1;
	private float start_time;

	public virtual void PlaySolution()
	{
		next = 0;
		start_time = Time.time;
	}

	public virtual void Update()
	{
		while (next >= 0 && next < times.Length && Time.time - start_time >= times[next])
		{
			objects[next].SendMessage("OnMouseDown");
			next++;
		}
	}
}
