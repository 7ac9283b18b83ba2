/*
 * On a trigger contact, this object and the other object's AnimatedObject are stopped and hidden,
 * the Explosion prefab is spawned at this object's pose, and the current animation is reported
 * complete to the manager.
 */
using UnityEngine;

public class ExplosiveAnimatedObject : AnimatedObject
{

    public GameObject Explosion;

    void Awake()
    {
        base.Awake();
        if (Explosion == null) { Debug.LogWarning("You did not define thee Explosion property."); };
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Without an Explosion prefab, trigger contacts do nothing at all.
        if (Explosion != null)
        {
            this.Stop();
            collision.gameObject.GetComponent<AnimatedObject>().Stop();
            this.gameObject.SetActive(false);
            collision.gameObject.SetActive(false);

            Instantiate(Explosion, this.transform.position, this.transform.rotation);
            m_Manager.OnAnimationComplete(m_CurrentAnimationName);
        }
    }
}
