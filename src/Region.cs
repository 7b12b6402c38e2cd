using UnityEngine;

public class Region : MonoBehaviour {

	public Vector3 size;

	/// <summary>
	/// A random point of the box of this size centred on the region, at the region's height.
	/// </summary>
	public Vector3 GetRandomLocation(){
		Vector3 centre = transform.position;
		return new Vector3(centre.x + Random.Range(-size.x, size.x) / 2, centre.y, centre.z + Random.Range(-size.z, size.z) / 2);
	}
}
