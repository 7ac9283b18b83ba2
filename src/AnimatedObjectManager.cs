using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The choreography of the credits: each step starts when the animation it waits for completes.
/// The Extras are the ExtraAnimatedObjects under this object.
/// </summary>
public class AnimatedObjectManager : MonoBehaviour
{
    public enum StepAction
    {
        Walk,
        Run,
        Jump,
        EnterScene,
        LeaveScene
    }

    [System.Serializable]
    public class Step
    {
        [Tooltip("The animation whose completion starts this step. Empty: at Start.")]
        public string StartAfter;
        [Tooltip("Empty: all the Extras.")]
        public AnimatedObject Actor;
        public StepAction Action;
        [Tooltip("Along x, for Walk, Run and Jump.")]
        public float Distance;
        [Tooltip("The animation name reported when the step is done.")]
        public string AnimationName;
    }

    [Tooltip("Where the Extras wait off screen and run away to.")]
    public Transform ExtrasWaitingPoint;
    public List<Step> Steps = new List<Step>();

    // The Extras still to report a step done by all of them, by its animation name.
    Dictionary<string, int> m_Remaining = new Dictionary<string, int>();

    void Start()
    {
        foreach (var step in Steps)
        {
            if (string.IsNullOrEmpty(step.StartAfter))
            {
                Play(step);
            }
        }
    }

    /// <summary>
    /// Starts every step waiting for this animation. A step of all the Extras completes when the
    /// last of them reports it.
    /// </summary>
    public void OnAnimationComplete(string name)
    {
        if (string.IsNullOrEmpty(name) || m_Remaining.ContainsKey(name) && --m_Remaining[name] > 0)
        {
            return;
        }
        foreach (var step in Steps)
        {
            if (step.StartAfter == name)
            {
                Play(step);
            }
        }
    }

    /// <summary>
    /// A small random spread along x keeps the Extras from standing on each other.
    /// </summary>
    public Vector3 GetWaitingPositionForExtra()
    {
        return ExtrasWaitingPoint.position + new Vector3(Random.Range(-1.0f, 1.0f), 0.0f);
    }

    void Play(Step step)
    {
        AnimatedObject[] actors = step.Actor != null
            ? new[] { step.Actor }
            : GetComponentsInChildren<ExtraAnimatedObject>(false);
        if (step.Actor == null && !string.IsNullOrEmpty(step.AnimationName))
        {
            m_Remaining[step.AnimationName] = actors.Length;
        }

        foreach (var actor in actors)
        {
            switch (step.Action)
            {
                case StepAction.Walk:
                    actor.Walk(step.Distance, step.AnimationName);
                    break;
                case StepAction.Run:
                    actor.Run(step.Distance, step.AnimationName);
                    break;
                case StepAction.Jump:
                    actor.Jump(step.Distance, step.AnimationName);
                    break;
                case StepAction.EnterScene:
                    ((ExtraAnimatedObject)actor).EnterScene(step.AnimationName);
                    break;
                case StepAction.LeaveScene:
                    ((ExtraAnimatedObject)actor).LeaveScene(step.AnimationName);
                    break;
            }
        }
    }
}
