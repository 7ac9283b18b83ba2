/*
 * When a Player-tagged object collides with this one, it stuns the parent Enemy and makes that
 * player bounce.
 */
using UnityEngine;

public class EnemyStun : MonoBehaviour
{

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            GetComponentInParent<Enemy>().Stunned();
            other.gameObject.GetComponent<CharacterController2D>().DoBounce();
        }
    }
}
