using UnityEngine;

/// <summary>
/// A movement similar to WalkMovement. This one 'stutters' by haulting the movement for some time.
/// </summary>
public class StutterMovement : WalkMovement {

	public float stutterFrequency;
	public float stutterVariance;
	public float stutterTime;

	float stutterCooldown;

	public override void Init(){
		base.Init();
		// The first walk lasts stutterFrequency plus or minus stutterVariance seconds.
		stutterCooldown = Random.Range(stutterFrequency - stutterVariance, stutterFrequency + stutterVariance);
	}

	public override void Move ()
	{
		// No time passes while paused, so a pause does not shorten a walk or a stutter.
		if (GameManager.instance.paused)
            return;

		target = waypoints[waypointProgress];
		target.y = transform.position.y;
		
		Vector3 direction = target - transform.position;
		
		if (direction.magnitude < 1){
			transform.position = target;
			waypointProgress++;
		}
		else
		{
			// Pause the movement of the animal for `x` seconds
			if (stutterCooldown <= 0)
			{
				ChangeAnimation(State.IDLE);
				
				// Begin another loop of the `x` seconds
				if(Mathf.Abs(stutterCooldown) < stutterTime){
					// The cooldown runs negative while idling. With stutterTime 1, the animal
					// stands about one second past zero.
					stutterCooldown -= Time.deltaTime;
				}
				else{
					// A new roll after the pause starts the next walking stretch.
					stutterCooldown = Random.Range(stutterFrequency - stutterVariance, stutterFrequency + stutterVariance);
				}
			}
			else
			{
				stutterCooldown -= Time.deltaTime;
				
				ChangeAnimation(State.WALKING);
				transform.LookAt(target);
				characterController.Move((direction).normalized * speed * Time.deltaTime);
			}
		}
	}
}
