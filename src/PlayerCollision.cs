/*
 * Base for objects that react to the player entering a collision or trigger. A player contact runs
 * the subclass's DoSomething and then Callback, while any other object that enters is destroyed
 * unless destroyNonPlayerObjects is off.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class PlayerCollision : MonoBehaviour
{
    public bool destroyNonPlayerObjects = true;
    public UnityEvent Callback;

    protected abstract void DoSomething(GameObject other);

    private void OnCollisionEnter2D(Collision2D other)
    {
        Handle(other.gameObject);   
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Handle(other.gameObject);
    }
    
    private void Handle(GameObject other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            DoSomething(other);

            if (Callback != null)
            {
                Callback.Invoke();
            }
        }
        else if (destroyNonPlayerObjects)
        {
            Destroy(other.gameObject);
        }
    }
}
