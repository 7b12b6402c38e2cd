/*
 * Walks an animal in straight lines through its waypoints, using one random point in the target
 * region as the base path. It sets the walking animation while moving.
 */
using UnityEngine;

public class WalkMovement : AnimalMovement {

	public override void GetWaypoints(){
		waypoints.Add(GameManager.instance.targetRegion.GetRandomLocation());
	}

	public override void Init () {}

	public override void Move ()
	{
		if (GameManager.instance.paused)
            return;

		target = waypoints[waypointProgress];
		target.y = transform.position.y;
		
		Vector3 direction = target - transform.position;
		
		// Within one unit the animal snaps onto the point and moves on to the next waypoint.
		if (direction.magnitude < 1){
			transform.position = target;
			waypointProgress++;
		}
		else
		{
			ChangeAnimation(State.WALKING);
			transform.LookAt(target);
			characterController.Move((direction).normalized * speed * Time.deltaTime);
		}
	}
}
