/*
 * Caches the Player-tagged controller in Awake; WakeUpPlayerWithHeart then wakes that player.
 */
using UnityEngine;

public class GainHeartAtSleep : MonoBehaviour
{
    CharacterController2D _player;

    void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController2D>();
    }

    public void WakeUpPlayerWithHeart()
    {
        _player.WakeUp();
    }
}
