/*
 * Base for game states: each instance takes its runtime type name and a sequential id, and its
 * encounter, interaction, sleep and scene hooks return an empty string unless overridden.
 */
using System;
using UnityEngine;
using Object = System.Object;

public abstract class GameState
{
    public string Name {  get; }
    public int Id { get; }

    private static int _order = 0;

    protected GameState()
    {
        Name = GetType().Name;
        // The counter is static and shared by every subclass, so ids run 1, 2, 3 across all states
        // in creation order.
        this.Id = ++_order;
    }

    public virtual string OnEncounter(CharacterTalkingBehavior character)
    {
        return string.Empty;
    }
    
    public virtual string OnInteraction(GameObject other)
    {
        return string.Empty;
    }
    
    public virtual string OnSleep(CharacterController2D player)
    {
        return string.Empty;
    }

    public virtual string OnEnteredScene(string sceneName)
    {
        return string.Empty;
    }
}
