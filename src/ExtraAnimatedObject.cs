using UnityEngine;
using System.Collections;

public class ExtraAnimatedObject : AnimatedObject
{
    /// <summary>
    /// This is both the spawn point and the exit target: LeaveScene runs back to this x.
    /// </summary>
    Vector3 m_OffscreenPosition;

    //Your traditional intialisation function, called by Unity when a GameObject is created.
    void Awake()
    {
        //We first called the base classes Awake function
        base.Awake();

        //Calculate the position that the Extra should spawn at, and enter from
        m_OffscreenPosition = m_Manager.GetWaitingPositionForExtra();

        //Set the position, so that the Extra starts off screen
        this.transform.position = m_OffscreenPosition;

        //Randomise the Extra motion
        WalkSpeed = Random.Range(0.5f, 1.1f) * WalkSpeed;
        // Each factor scales the inspector value, e.g. a RunSpeed of 2 becomes 1.7 to 2.4, so
        // Extras do not move in step.
        RunSpeed = Random.Range(0.85f, 1.2f) * RunSpeed;
        IdleSpeed = Random.Range(0.75f, 1.25f) * IdleSpeed;
        JumpSpeed = Random.Range(1.0f, 1.5f) * JumpSpeed;
        JumpHeight = Random.Range(1.0f, 2.0f) * JumpHeight;


        // Zero means unset, so any non-zero inspector value is kept.
        if (RandomFlipChance == 0.0f)
        { 
            //People have a random chance to flip the way they are facing when they idle
            RandomFlipChance = Random.Range(0.075f, 0.125f);
        }


    }

    //This function will be triggered by the Manager when an Extra should enter the scene
    public void EnterScene(string animationName = null)
    {
        //We call a Coroutine to walk in. We add a random delay between 0 and 5 second so the Extras are not synced
        StartCoroutine(WalkWithDelay(animationName, Random.Range(0.0f, 5.0f)));
    }

    //This function will be triggered by the Manager when an Extra should leave the scene
    public void LeaveScene(string animationName = null)
    {
        //Quite simply, we tell the Extra to Run to its offscreen position
        this.Run(m_OffscreenPosition.x - this.transform.position.x, animationName);

    }

    /// <summary>
    /// The walk target is given as an x offset from the current position back to m_InitialPosition.
    /// </summary>
    IEnumerator WalkWithDelay(string animationName, float delay)
    {
        yield return new WaitForSeconds(delay);
        this.Walk(m_InitialPosition.x - this.transform.position.x, animationName);
    }
}
