/*
 * A serializable named action: the clip to play, how it blends or interrupts, and the events
 * handed to MecanimHelper when it acts.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterAction
{
	public string name;
	public string animationName;

	public bool interrupt;
	public bool mustEnd;
	public float blendTime;

	public AnimationEvent[] events;

	public float speed = 1.0f;

	public void Act()
	{
		foreach (AnimationEvent e in events)
		{
			MecanimHelper.SetAnimationEvent(e);
		}
	}
}
