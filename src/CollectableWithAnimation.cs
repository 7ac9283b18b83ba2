/*
 * Adds a collect animation to pickups. StartVisualEffect fires the Animator's OnCollected trigger;
 * once StartMoving is called, Update flies the object toward the subclass's target each frame and
 * completes collection when it arrives.
 */
using UnityEngine;

public abstract class CollectableWithAnimation : Collectable
{
	public float AnimationSpeed     = 20;
	public bool CanWiggle           = true;
	public bool ScaleLarge          = true;

	// private
	bool _isMoving;
	Animator _animator;

	protected abstract Vector3 CalculateTargetPosition();

	/// <summary>
	/// This hides the base Start, so it calls base.Start to make sure _renderers is still filled.
	/// </summary>
	protected new void Start()
    {
		base.Start();
		_animator = GetComponent<Animator>();
		_animator.SetBool("CanWiggle", CanWiggle);
		_animator.SetBool("ScaleLarge", ScaleLarge);
	}

    protected void Update()
    {
        if (_isMoving)
        {
			// The target is recomputed every frame, so it follows camera movement and changes to
			// the UI position.
			Vector3 position = CalculateTargetPosition();
			Vector3 newPosition = Vector3.MoveTowards(transform.position, position, AnimationSpeed * Time.deltaTime);
			transform.position = new Vector3(newPosition.x, newPosition.y, 0);
			// Being within 0.01 units counts as arriving. _isMoving is cleared first so that
			// completion runs only once.
			if(Vector3.Distance(position, transform.position) <= .01)
            {
                _isMoving = false;
				OnVisualEffectCompleted();
			}
		}
    }

	protected override void StartVisualEffect()
	{
		_animator.SetTrigger("OnCollected");
	}

	public void StartMoving()
    {
		_isMoving = true;
	}
}
