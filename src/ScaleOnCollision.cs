/*
 * Grows the target transform toward MaximumScaleValue while the player is inside this trigger, and
 * shrinks it back toward MinimumScaleValue after the player leaves. The trigger callbacks only set
 * a direction flag, and Update then changes the scale a little each frame until it reaches a
 * limit.
 */
using UnityEngine;

public class ScaleOnCollision : MonoBehaviour
{
    public Transform ObjectToScale;
    public float MaximumScaleValue = 2;
    public float MinimumScaleValue = 1;
    public float ScalingSpeed = 4;
    [SerializeField] private bool _isScalingUp;
    [SerializeField] private bool _isScalingDown;

    private void Update()
    {
        // Scaling up wins if both flags are set, for example from the Inspector, because this
        // branch returns before the other one is checked.
        if (_isScalingUp)
        {
            Vector3 newScale = ObjectToScale.localScale;
            // The step grows with frame time, so the rate is ScalingSpeed units per second
            // whatever the frame rate.
            float speed = Time.deltaTime * ScalingSpeed;

            // Scaling stops before it would pass the limit, so the scale ends just below it. For
            // example, at 1.95 with a step of 0.064 the next value would be 2.014, which is over
            // 2, so the scale stays at 1.95.
            if (newScale.x + speed > MaximumScaleValue)
            {
                _isScalingUp = false;
                return;
            }

            // All three axes get the same step, so checking only X is enough when the scale starts
            // out uniform.
            newScale.x += speed;
            newScale.y += speed;
            newScale.z += speed;
            ObjectToScale.localScale = newScale;

            return;
        }
        
        if (_isScalingDown)
        {
            Vector3 newScale = ObjectToScale.localScale;
            float speed = Time.deltaTime * ScalingSpeed;

            if (newScale.x - speed < MinimumScaleValue)
            {
                _isScalingDown = false;
                return;
            }

            newScale.x -= speed;
            newScale.y -= speed;
            newScale.z -= speed;
            ObjectToScale.localScale = newScale;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Clearing the other flag reverses direction at once, even partway through scaling
            // down.
            _isScalingUp = true;
            _isScalingDown = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _isScalingDown = true;
            _isScalingUp = false;
        }
    }
}
