// Stand-in for the Exploder asset: there is no mesh to break, so the object is hidden and named.
using UnityEngine;

namespace Exploder
{
	public class ExploderObject : MonoBehaviour
	{
		public void ExplodeObject(GameObject obj)
		{
			obj.SetActive(false);
			Debug.Log("Exploded " + obj.name);
		}
	}
}
