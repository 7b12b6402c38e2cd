/*
 * Throws three pooled rocks from one point, fanning them sideways by adding -450, 0 and 450 to the
 * x force.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "Rock Behavior/Split")]
public class SplitRockBehavior : RockBehavior {

	// Fans out the rocks
	private int[] angleCorrections = new int[] {-450, 0, 450};

	public override void Play (Vector3 position, Vector3 angle, float velocity){
		for(int i = 0; i < angleCorrections.Length; i++){
			GameObject rock = ObjectPooler.instance.GetPooledObject(rockPrefab.name);
			// If the pool runs out partway, rocks already launched stay in flight and the rest are
			// skipped.
			if(rock == null) return;

			rock.SetActive(true);
			rock.GetComponent<GenericRock>().Reset();
			rock.transform.position = position;
			rock.transform.rotation = Quaternion.identity;

			// These rocks are parented under GameManager's rockHolder and get no spin.
			rock.transform.SetParent(GameManager.instance.rockHolder);

			rock.GetComponent<Rigidbody>().AddForce(new Vector3(angle.x * velocity * 1.7f + angleCorrections[i], angle.y * velocity, angle.z * velocity));
		}
	}
}
