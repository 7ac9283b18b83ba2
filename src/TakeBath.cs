/*
 * When a collider tagged Player enters the trigger, this plays the optional splash and sound and
 * heals the player's CharacterController2D by HealingAmount. It also reports the interaction to
 * GameStateManager if one exists, then hides this object after TimeToDeactivate seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakeBath : MonoBehaviour
{
    public float HealingAmount = 3.0f;

    public ParticleSystem BathSplash;
    public AudioSource BathSfx;

    public float TimeToDeactivate;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            CharacterController2D characterController2D = collision.GetComponent<CharacterController2D>();

            if (BathSplash)
                BathSplash.Play();

            if (BathSfx)
                BathSfx.Play();

            characterController2D.Heal(HealingAmount);

            if (GameStateManager.Instance)
                GameStateManager.Instance.OnInteraction(gameObject);

            // The delay before deactivating lets the splash and the sound play out before the
            // object disappears.
            StartCoroutine(Deactivate());
        }
    }

    protected IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(TimeToDeactivate);

        gameObject.SetActive(false);
    }
}
