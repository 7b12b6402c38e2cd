using UnityEngine;

/// <summary>
/// Turns a swipe into a throw of the rock behavior in use.
/// </summary>
public class RockInventory : MonoBehaviour {

	public RockBehavior rockBehavior;
	public int rocksThrown;
	public float strength;

	Vector3 swipeStart;

	void Update () {
		if (!GameManager.instance.playing || GameManager.instance.paused)
			return;

		if (Input.GetMouseButtonDown(0))
			swipeStart = Input.mousePosition;

		if (Input.GetMouseButtonUp(0)){
			// Sideways from the swipe's x, up and forward from its y. A longer swipe throws harder.
			Vector3 swipe = Input.mousePosition - swipeStart;
			rockBehavior.Play(transform.position, new Vector3(swipe.x, swipe.y, swipe.y).normalized, swipe.magnitude * strength);
			rocksThrown++;
		}
	}
}
