/*
 * Plays the clip loaded from Resources at this object's position each time a collider named
 * "TrainAudios" enters its trigger.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class InminentCollision : MonoBehaviour
{
	// Fields
	private AudioClip ding_clip;

	// Methods
	public InminentCollision()
	{
	}

	public virtual void Start()
	{
		ding_clip = (AudioClip)Resources.Load("Audio/pito", typeof(AudioClip));
	}

	public virtual void OnTriggerEnter(Collider other)
	{
        // Matching is by exact object name, so renaming that object silences this sound.
        if (other.name == "TrainAudios")
        {
            AudioSource.PlayClipAtPoint(ding_clip, transform.position);
        }
	}

	public virtual void Main()
	{
	}
}
