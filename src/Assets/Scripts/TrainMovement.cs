/*
 * Holds a train's state flags; each frame in which descarrilado is 1, Update adds the frame's
 * scaled time to tiempo_descarrilado.
 */
using System;
using UnityEngine;

[Serializable]
public class TrainMovement : MonoBehaviour
{
	public int color;
	public bool is_wagon;
	public bool finalizado;
	public bool finalizado_ok;
	public int descarrilado;
	public float tiempo_descarrilado;

	public virtual void Update()
	{
		if (descarrilado == 1) tiempo_descarrilado += Time.deltaTime;
	}
}
