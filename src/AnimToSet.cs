/*
 * Plain value record of an animator and one named parameter value.
 */
using UnityEngine;

internal struct AnimToSet
{
	public Animator animator;
	public string name;
	public bool boolValue;
	public int intValue;
	public float floatValue;
}
