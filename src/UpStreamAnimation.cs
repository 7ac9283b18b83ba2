/*
 * Moves ObjectToAnimate vertically along eased curves, using a small state machine driven by
 * Update. SendWaterUp starts the rise, and when its time runs out Update switches to the fall.
 * Once the fall ends, StopWater snaps the object back to the position captured in Start and goes
 * idle. SendWaterDownQuick can cut a rise short with a fall built from the current height. Each
 * phase evaluates its curve at the seconds elapsed since startedAt and ends once Time.time passes
 * finishAt.
 */
using UnityEngine;

public class UpStreamAnimation : MonoBehaviour
{
    [Header("Water Up")]
    [LongLabel] public float WaterUpCurveStartTime;
    ///<value> Set Starting Water Y position. </value>
    [LongLabel] public float WaterUpCurveStartValue = -16.25f;
    [LongLabel] public float WaterUpCurveEndtTime = 25;
    [LongLabel] public float WaterUpCurveEndValue = 7f;

    [Header("Water Down")]
    [LongLabel] public float WaterDownCurveStartTime;
    [LongLabel] public float WaterDownCurveStartValue = 7f;
    [LongLabel] public float WaterDownCurveEndtTime = 3;
    [LongLabel] public float WaterDownCurveEndValue = -16.25f;

    public GameObject ObjectToAnimate;

    [SerializeField]
    private UpStreamAnimationState State = UpStreamAnimationState.IDLE;

    private AnimationCurve _waterUpCurve;
    private AnimationCurve _waterDownCurve;
    private Animator _animator;
    private float finishAt;
    private float startedAt;
    private AnimationCurve _waterDownQuickCurve;
    private Vector3 _initialPosition;

    // Start is called before the first frame update
    void Start()
    {
        // The curves are built only once, here, so changing these values in the Inspector at
        // runtime does not reshape them.
        this._waterUpCurve = AnimationCurve.EaseInOut(WaterUpCurveStartTime, WaterUpCurveStartValue, WaterUpCurveEndtTime, WaterUpCurveEndValue);
        this._waterDownCurve = AnimationCurve.EaseInOut(WaterDownCurveStartTime, WaterDownCurveStartValue, WaterDownCurveEndtTime, WaterDownCurveEndValue);
        _animator = GetComponent<Animator>();
        _initialPosition = this.ObjectToAnimate.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (State == UpStreamAnimationState.WATER_UP)
        {
            // End Curve
            if (Time.time > this.finishAt)
                SendWaterDown();
            else
                this.UpdatePositionWithCurve(this._waterUpCurve);
        }
        else if (State == UpStreamAnimationState.WATER_DOWN)
        {
            // End Curve
            if (Time.time > this.finishAt)
                this.StopWater();
            else
                this.UpdatePositionWithCurve(this._waterDownCurve);
        }
        else if (State == UpStreamAnimationState.WATER_DOWN_QUICK)
        {
            // End Curve
            if (Time.time > this.finishAt)
                this.StopWater();
            else
                this.UpdatePositionWithCurve(this._waterDownQuickCurve);
        }
    }

    public void SendWaterUp()
    {
        this.State = UpStreamAnimationState.WATER_UP;
        this.startedAt = Time.time;
        // Calling this again during a rise restarts the rise from the start of the curve.
        this.finishAt = this.startedAt + this.WaterUpCurveEndtTime;
    }

    public void SendWaterDown()
    {
        // Only a rising stream can be sent down; calls in any other state are ignored.
        if (this.State == UpStreamAnimationState.WATER_UP)
        {
            this.State = UpStreamAnimationState.WATER_DOWN;
            this.startedAt = Time.time;
            this.finishAt = this.startedAt + this.WaterDownCurveEndtTime;
            this._animator.SetTrigger("OnWaterDown");
        }
    }

    public void SendWaterDownQuick()
    {
        // Dynamic Curve to simulate disappear acceleration
        if (this.State == UpStreamAnimationState.WATER_UP)
        {
            this.CalculateDynamicCurve();
            this.State = UpStreamAnimationState.WATER_DOWN_QUICK;
            this._animator.SetTrigger("OnWaterDown");
        }
    }

    public void StopWater()
    {
        // Restores the full position captured in Start, which also undoes the z of zero set while
        // animating.
        this.ObjectToAnimate.transform.position = this._initialPosition;
        this.State = UpStreamAnimationState.IDLE;
    }

    private void UpdatePositionWithCurve(AnimationCurve curve)
    {
        float x = ObjectToAnimate.transform.position.x;
        float y = curve.Evaluate(Time.time - this.startedAt);
        // The two-argument Vector3 constructor sets z to 0, so only x is kept from the current
        // position.
        Vector3 pos = new Vector3(x, y);
        ObjectToAnimate.transform.position = pos;
    }

    private void CalculateDynamicCurve()
    {
        float currentY = this.ObjectToAnimate.transform.position.y;
        // Scales the fall time by how far the rise got. With the defaults, at y -4.625 InverseLerp
        // gives 0.5, so the quick fall lasts 1.5 of the 3 seconds and eases from -4.625 to -16.25.
        float posibleTime = Mathf.InverseLerp(this.WaterUpCurveStartValue, this.WaterUpCurveEndValue, currentY) * this.WaterDownCurveEndtTime;
        this.startedAt = Time.time;
        this.finishAt = this.startedAt + posibleTime;
        this._waterDownQuickCurve = AnimationCurve.EaseInOut(this.WaterDownCurveStartTime, currentY, posibleTime, this.WaterDownCurveEndValue);
    }
}
