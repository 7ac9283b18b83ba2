/*
 * A point on a ship course that, when the ship's collider passes through its trigger, hands its
 * speed curve to the parent ShipCourse. The ship's collider is found once at Start.
 */
using UnityEngine;

public class ShipCoursePoint : MonoBehaviour
{
    public AnimationCurve SpeedChangeCurve;

    private ShipCourse _shipCourse;
    private GameObject _shipCollider;

    private void Start()
    {
        _shipCourse = GetComponentInParent<ShipCourse>();
        // Takes the first Collider2D on the ship or its children; a trigger from any other
        // collider is ignored.
        _shipCollider = _shipCourse.Ship.gameObject.GetComponentInChildren<Collider2D>().gameObject;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == _shipCollider)
        {
            _shipCourse.ChangeSpeed(SpeedChangeCurve);
        }
    }
}
