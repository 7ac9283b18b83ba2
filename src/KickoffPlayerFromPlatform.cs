/*
 * Drops the player off a platform. DoIt unparents the player if it is riding the platform's
 * collider, turns that collider off, and turns it back on after SecondsToReEnableCollider seconds
 * of scaled game time.
 */
using System.Collections;
using UnityEngine;

public class KickoffPlayerFromPlatform : MonoBehaviour
{
    public float SecondsToReEnableCollider = 1;

    private CharacterController2D _player;
    private Collider2D _collider;

    void Start()
    {
        // Needs an object tagged Player with a CharacterController2D when the scene starts.
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController2D>();
        _collider = GetComponentInChildren<Collider2D>();
    }

    public void DoIt()
    {
        if (_player.gameObject.transform.parent && _player.gameObject.transform.parent == _collider.transform)
        {
            _player.gameObject.transform.parent = null;
        }
        _collider.enabled = false;
        StartCoroutine(EnableCollider());
    }

    private IEnumerator EnableCollider()
    {
        // "Hack" to prevent the player from instantly going through the shadow.
        yield return new WaitForSeconds(SecondsToReEnableCollider);
        _collider.enabled = true;
    }
}
