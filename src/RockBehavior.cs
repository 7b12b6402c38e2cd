/*
 * Base asset for throw behaviors: each subclass spawns rocks from rockPrefab and launches them in
 * Play.
 */
using UnityEngine;

public abstract class RockBehavior : ScriptableObject {

	public GameObject rockPrefab;
	public abstract void Play(Vector3 position, Vector3 angle, float velocity);
}
