/*
 * Launches one pooled rock from the given position. The angle is scaled by velocity into a force,
 * sideways force is raised 1.7 times, and a small spin is added.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "Rock Behavior/Normal")]
public class NormalRockBehavior : RockBehavior {

	public override void Play (Vector3 position, Vector3 angle, float velocity){
		GameObject rock = ObjectPooler.instance.GetPooledObject(rockPrefab.name);
		// An empty pool means no rock is thrown.
		if(rock == null) return;

		rock.SetActive(true);
		rock.GetComponent<GenericRock>().Reset();
		rock.transform.position = position;
		rock.transform.rotation = Quaternion.identity;

		Rigidbody rigidbody = rock.GetComponent<Rigidbody>();
		rigidbody.AddForce(new Vector3(angle.x * velocity * 1.7f, angle.y * velocity, angle.z * velocity));
		rigidbody.AddTorque(angle * .3f);
	}
}
