/*
 * Moves GameObjectToMove through myWaypoints in order at moveSpeed units per second, waiting
 * waitAtWaypointTime at each one. After the last waypoint, it either wraps to the first (with the
 * restart time optionally adjusted by the Synchronizer) or pauses there. Subclasses can change
 * ShouldMove, Move, DoNotMove and OnReachedWaypoint. For example, with moveSpeed 5 and waypoints
 * 10 units apart, each leg takes 2 seconds plus a 1 second wait.
 */
using UnityEngine;

public class GameObjectMover : MonoBehaviour
{
    [Range(0, 10)]
    public float moveSpeed = 5;
    public float waitAtWaypointTime = 1;
    public bool loop = true;

    public GameObject GameObjectToMove;
    public GameObject[] myWaypoints;

    [SerializeField]
    protected int _myWaypointIndex = 0;
    protected Transform _transform;
    public bool WaitOnStart;
    protected float _timeToStartMoving;

    public Synchronizer Synchronizer;

    public bool Paused;

    protected void Start()
    {
        _transform = GameObjectToMove.transform;
        // With WaitOnStart, the first move waits one waypoint delay; otherwise 0 lets it start at
        // once.
        _timeToStartMoving = WaitOnStart ? (Time.time + waitAtWaypointTime) : 0;
    }

    protected void Update()
    {
        if (ShouldMove())
        {
            Move();
        }
        else
        {
            DoNotMove();
        }
    }

    protected virtual void Move()
    {
        _transform.position = Vector3.MoveTowards(_transform.position, NextWaypointPosition(), moveSpeed * Time.deltaTime);

        // MoveTowards lands exactly on the target once it is within one step, so a distance of
        // zero marks arrival.
        if (Vector3.Distance(NextWaypointPosition(), _transform.position) <= 0)
        {
            OnReachedWaypoint();
            _myWaypointIndex++;

            _timeToStartMoving = Time.time + waitAtWaypointTime;
        }

        // Checked after the increment so the index is back in range before NextWaypointPosition is
        // called on the next frame.
        if (_myWaypointIndex >= myWaypoints.Length)
        {
            if (this.loop)
            {
                if (this.Synchronizer)
                {
                    _timeToStartMoving = this.Synchronizer.Adjust(_timeToStartMoving);
                }

                _myWaypointIndex = 0;
            }
            else
            {
                // Without loop the mover stops for good at the last waypoint; resumed, it stays
                // there.
                this.Paused = true;
                _myWaypointIndex = myWaypoints.Length - 1;
            }
        }
    }

    protected virtual void DoNotMove()
    {

    }

    protected virtual void OnReachedWaypoint()
    {
        
    }

    protected Vector3 NextWaypointPosition()
    {
        // The index must be in range; ShouldMove ensures the array is not empty.
        return myWaypoints[_myWaypointIndex].transform.position;
    }

    protected virtual bool ShouldMove()
    {
        return (myWaypoints.Length > 0 && !Paused && Time.time >= _timeToStartMoving);
    }


    public void TogglePause()
    {
        // Unpausing resumes toward the current waypoint; a pending wait time still applies.
        this.Paused = !this.Paused;
    }
}
