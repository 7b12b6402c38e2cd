/*
 * Flies an animal at a fixed flyHeight straight to one random point in the target region, keeping
 * level as it goes.
 */
using UnityEngine;

public class FlyMovement : AnimalMovement {

	public float flyHeight;

	public override void GetWaypoints(){
		waypoints.Add(GameManager.instance.targetRegion.GetRandomLocation());
	}

	public override void Init(){
		// Init runs before GetWaypoints and lifts the animal to flyHeight.
		transform.position = new Vector3(transform.position.x, flyHeight, transform.position.z);
	}

	public override void Move ()
	{
		if (GameManager.instance.paused)
            return;

		target = waypoints[waypointProgress];
		// Replacing the target height with the current one keeps the flight level.
		target.y = transform.position.y;
		
		Vector3 direction = target - transform.position;
		
		// Within one unit, the animal snaps onto the point and advances, which ends further Move
		// calls.
		if (direction.magnitude < 1){
			transform.position = target;
			waypointProgress++;
		}
		else
		{
            transform.LookAt(target);

            ChangeAnimation(State.WALKING);
            characterController.Move((direction).normalized * speed * Time.deltaTime);
		}
	}
}
