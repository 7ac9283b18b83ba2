/*
 * Destroys its GameObject timeOut seconds after Awake, optionally unparenting the children first
 * so that they survive.
 */
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour
{
    public bool detachChildren;
    public float timeOut = 1.0f;

    void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }

    void DestroyNow()
    {
        if (detachChildren)
        {
            transform.DetachChildren();
        }
        Destroy(gameObject);
    }
}
