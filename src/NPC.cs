/*
 * Serializable data pairing an array of prefabs with an array of transforms.
 */
using UnityEngine;
[System.Serializable]
public class NPC {
	public GameObject[] prefab;
	public Transform[] points;
}
