/*
 * A message to send to a GameObject some seconds after an action starts; MecanimHelper delivers it.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationEvent
{
	public string functionName;
	public float delay;
	public GameObject go;
}
