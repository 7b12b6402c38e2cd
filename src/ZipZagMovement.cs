/*
 * Zig-zags through a random point in the top half region, then the bottom half, then the target
 * region, using WalkMovement's stepping.
 */
using UnityEngine;

public class ZipZagMovement : WalkMovement {

	public Region topRegion;
	public Region bottomRegion;

	public override void GetWaypoints(){
		waypoints.Add(topRegion.GetRandomLocation());
		waypoints.Add(bottomRegion.GetRandomLocation());
		
		base.GetWaypoints();
	}

	public override void Init(){
		// The regions are found by object name in Init, which runs before GetWaypoints uses them.
		topRegion = GameObject.Find("TophalfRegion").GetComponent<Region>();
		bottomRegion = GameObject.Find("BottomhalfRegion").GetComponent<Region>();
	}

	public override void Move(){
		base.Move();
		// Keeps WALKING set on frames where base.Move only snaps onto a waypoint.
		ChangeAnimation(State.WALKING);
	}

}
