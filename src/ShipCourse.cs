/*
 * Moves a ship back and forth between the Begin and End points, pausing at each end. Restart
 * places the ship at the end nearer the player's spawn point, and Move starts it. Course points
 * can call ChangeSpeed to change the speed along a curve. That change lasts until the curve's last
 * key, and the speed reached then stays in place.
 */
using UnityEngine;

public class ShipCourse : MonoBehaviour
{
    public Transform Ship;
    public float InitialSpeed = 1;
    public Transform Begin;
    public Transform End;
    public float WaitAtEndpoint;
    public int InitialDirection = 1;
    public Direction Direction;
    public bool Moving;

    /// <summary>
    /// The speed currently in use; ChangeSpeed takes it as the base value that the curve
    /// multiplies.
    /// </summary>
    [SerializeField] private float _speed;

    /// <summary>
    /// The time until which the ship waits at an endpoint before moving again.
    /// </summary>
    private float _timeToMove;

    private AnimationCurve _speedChangeCurve;
    private float _speedChangeStart;
    private float _speedChangeValue;
    private CharacterController2D _player;

    // Start is called before the first frame update
    protected void Start()
    {
        _speed = InitialSpeed;

        if (Begin == null || End == null)
        {
            Debug.LogError("You must define both Begin and End points.");
            // Returning here skips Restart, so the ship keeps its scene position and stays still
            // until Move is called.
            return;
        }

        var player = GameObject.FindGameObjectWithTag("Player");
        if (player == null)
        {
            Debug.LogError("Player game object not found in scene.");
        }
        else
        {
            _player = player.GetComponent<CharacterController2D>();
        }

        Restart();
    }

    /// <summary>
    /// The curve is read against the seconds passed since this call, and the speed at this moment
    /// becomes the value the curve scales.
    /// </summary>
    public void ChangeSpeed(AnimationCurve speedChangeCurve)
    {
        _speedChangeCurve = speedChangeCurve;
        _speedChangeStart = Time.time;
        _speedChangeValue = _speed;
    }

    public void Restart()
    {
        if (isActiveAndEnabled)
        {
            // Only horizontal distance to the player's spawn point counts. The ship then heads
            // toward the other end: forward from Begin, backward from End.
            if (DistanceFromPlayer(Begin) < DistanceFromPlayer(End))
            {
                Ship.position = Begin.position;
                Direction = Direction.FORWARD;
            }
            else
            {
                Ship.position = End.position;
                Direction = Direction.BACKWARD;
            }
            
            _speedChangeCurve = null;
            _speedChangeStart = 0;
            _speedChangeValue = 0;
            _speed = InitialSpeed;
            // After a restart the ship stays still until Move is called.
            Moving = false;
        }
    }

    // Update is called once per frame
    protected void Update()
    {
        if (Moving)
        {
            // This holds the ship at an endpoint until the wait set by MoveTo has passed.
            if (Time.time > _timeToMove)
            {
                switch (Direction)
                {
                    case Direction.FORWARD:
                        // MoveTo returns false on arrival, so the direction reverses for the next
                        // leg.
                        if (!MoveTo(End))
                        {
                            Direction = Direction.BACKWARD;
                        }
                        break;
                    case Direction.BACKWARD:
                        if (!MoveTo(Begin))
                        {
                            Direction = Direction.FORWARD;
                        }
                        break;
                }
            }
        }
    }

    public void Move()
    {
        Moving = true;
    }

    private bool MoveTo(Transform target)
    {
        AdjustSpeed();
        // MoveTowards never overshoots its target, so the ship lands exactly on it and the
        // distance check below can reach zero.
        Ship.position = Vector3.MoveTowards(Ship.position, target.position, _speed * Time.deltaTime);

        if (Vector3.Distance(target.position, Ship.position) <= 0)
        {
            _timeToMove = Time.time + WaitAtEndpoint;
            return false;
        }

        return true;
    }

    private void AdjustSpeed()
    {
        if (_speedChangeCurve != null)
        {
            // When the curve's time runs out, the curve is dropped but _speed keeps its last value
            // instead of going back to InitialSpeed.
            if (Time.time >= this.EndTime(_speedChangeCurve))
            {
                _speedChangeCurve = null;
                return;
            }

            var curveValue = _speedChangeCurve.Evaluate(Time.time - _speedChangeStart);
            switch (Direction)
            {
                case Direction.FORWARD:
                    _speed = _speedChangeValue * curveValue;
                    break;
                case Direction.BACKWARD:
                    // Moving backward uses the reciprocal of the curve value. With a base of 2 and
                    // a curve value of 0.5, the speed is 1 going forward and 4 going backward, so
                    // a point that slows the ship one way speeds it up the other way.
                    _speed = _speedChangeValue * (1 / curveValue);
                    break;
            }
        }
    }

    private float EndTime(AnimationCurve animationCurve)
    {
        if (animationCurve == null || animationCurve.length < 1)
        {
            // An empty curve gives an end time of 0, so AdjustSpeed drops it on the next frame
            // without changing the speed.
            return 0;
        }

        // The last key's time is relative to when the change started, so the start time is added
        // to turn it into game time.
        return animationCurve.keys[animationCurve.length - 1].time + _speedChangeStart;
    }

    private float DistanceFromPlayer(Transform transform)
    {
        return Mathf.Abs(_player.SpawnLocation.x - transform.position.x);
    }
}
