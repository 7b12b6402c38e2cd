/*
 * Base for animal movement. Start draws a randomized speed, sets SPAWNING, then calls the subclass
 * Init and GetWaypoints in that order. FixedUpdate calls Move while moving is set and waypoints
 * remain, and it freezes the Animator during pause. ChangeAnimation fires a trigger only when the
 * state changes, so subclasses can call it every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AnimalMovement : MonoBehaviour {

	public enum State{
		SPAWNING,
		IDLE,
		WALKING,
		SPECIAL,
		DEATH
	}

	public CharacterController characterController;
	public List<Vector3> waypoints;
	public int waypointProgress;

	public bool moving;
	public float speed;
	public float variance;

	[HideInInspector]
	public Vector3 target;
	[HideInInspector]
	public Animator anim;

	public State state;

	void Start() {
		characterController = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
		// The list is created here, before GetWaypoints fills it, so any inspector entries are
		// replaced.
		waypoints = new List<Vector3>();
		// Speed is drawn within variance of the inspector value, e.g. 3 with variance 0.5 gives
		// 2.5 to 3.5.
		speed = Random.Range(speed - variance, speed + variance);
		state = State.SPAWNING;

        Init();
		GetWaypoints();
	}

	void FixedUpdate(){
		if(moving){
			// Subclasses advance waypointProgress; once it reaches the count, Move stops being
			// called.
			if (waypointProgress < waypoints.Count)
                Move();
		}

        // Pause Animation
        if (GameManager.instance.paused)
            anim.speed = 0;
        else if (!GameManager.instance.paused && anim.speed == 0)
            anim.speed = 1;
	}
    
    /// <summary>
    /// Sets DEATH directly, because ChangeAnimation has no DEATH case and would log an error for
    /// it.
    /// </summary>
    public void Death() {
        anim.SetTrigger("Death");
        state = State.DEATH;
    }

    public bool ChangeAnimation(State newState)
    {
        // The early return keeps repeated per-frame calls from re-firing the same trigger.
        if (state == newState)
			return false;

        // **** HARDCODED NAMES HERE ****
        switch (newState)
        {
            case State.IDLE:
                anim.SetTrigger("Idle01");
                state = State.IDLE;
                break;

            case State.WALKING:
                anim.SetTrigger("Walk01");
                state = State.WALKING;
                break;

            case State.SPECIAL:
                anim.SetTrigger("Special01");
                state = State.SPECIAL;
                break;

            default:
                Debug.Log("AnimalMovement::ChangeAnimation:: ERROR - INVALID STATE");
                return false;
        }

        return true;
    }

    public abstract void Init();
	public abstract void GetWaypoints();
	public abstract void Move();
}
