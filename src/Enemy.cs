using System.Collections;
using UnityEngine;

/// <summary>
/// Its touch hurts the player, except while stunned by a jump on its head (EnemyStun).
/// </summary>
public class Enemy : MonoBehaviour
{
    public float SecondsStunned = 3;

    private Animator _animator;
    private Coroutine _stunCoroutine;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (_stunCoroutine == null && other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<CharacterController2D>().Injury(InjuryType.SWORD);
        }
    }

    /// <summary>
    /// A stun while stunned starts the count again.
    /// </summary>
    public void Stunned()
    {
        if (_stunCoroutine != null)
        {
            StopCoroutine(_stunCoroutine);
        }
        _stunCoroutine = StartCoroutine(Stun());
    }

    IEnumerator Stun()
    {
        _animator.SetBool("Stunned", true);
        yield return new WaitForSeconds(SecondsStunned);
        _animator.SetBool("Stunned", false);
        _stunCoroutine = null;
    }
}
