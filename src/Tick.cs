/*
 * Applies periodic survival effects to the player on the same GameObject. Start schedules Execute
 * every repeatRate seconds, and each call, while the player can move, advances a tick counter for
 * each of virus damage, hunger damage, hunger increase, virus healing and satiation healing. A
 * counter applies its effect once it reaches its threshold and then resets to zero, so thresholds
 * are counted in ticks, not seconds. Setting an effect's value to zero turns that effect off.
 */
using UnityEngine;

class Tick : MonoBehaviour
{
    [Tooltip("How many seconds to wait until the first tick")]
    public float initialTime;

    [Tooltip("How many seconds between each tick")]
    public float repeatRate = 5;

    // Damage for Virus
    [Header("Virus Damage")]
    [LongLabel] public int minimumVirusValueForLowDamage = 5;
    [LongLabel] public int lowVirusDamageAccumulatorThreshold = 2;
    [LongLabel] public int minimumVirusValueForHighDamage = 10;
    [LongLabel] public int highVirusDamageAccumulatorThreshold = 1;
    [LongLabel] public int virusDamageValue = 1;
    /// <summary>
    /// Ticks since virus damage was last applied; it is serialized so it can be watched in the
    /// Inspector.
    /// </summary>
    [SerializeField,LongLabel]
    private int _virusDamageAccumulator;

    // Damage for Satiation
    [Header("Hunger Damage")]
    [LongLabel] public int minimumSatiationValueForLowDamage = 2;
    [LongLabel] public int maximumSatiationValueForLowDamage = 5;
    [LongLabel] public int highHungerDamageAccumulatorThreshold = 1;
    [LongLabel] public int lowHungerDamageAccumulatorThreshold = 4;
    [LongLabel] public int hungerDamageValue = 1;
    [SerializeField, LongLabel]
    private int _hungerDamageAccumulator;

    // Hunger increment
    [Header("Hunger Increment")]
    [LongLabel] public int hungerIncrementAccumulatorThreshold = 7;
    [LongLabel] public int hungerIncrementValue = 1;
    [SerializeField, LongLabel]
    private int _hungerIncrementAccumulator;

    // Healing for Virus
    [Header("Virus Healing")]
    [LongLabel] public int virusHealingAccumulatorThreshold = 2;
    /// <summary>
    /// This defaults to zero, which keeps virus healing switched off in Execute until a value is
    /// set.
    /// </summary>
    [LongLabel] public int virusHealingValue;
    [SerializeField, LongLabel]
    private int _virusHealingAccumulator;

    // Healing for Satiation
    [Header("Satiation Healing")]
    [LongLabel] public int satiationHealingAccumulatorThreshold = 2;
    [LongLabel] public int minimumSatiationValueForSatiationHealing = 10;
    [LongLabel] public int satiationHealingValue = 1;
    [SerializeField, LongLabel]
    private int _satiationHealingAccumulator;

    private CharacterController2D _player;

    void Awake()
    {
        _player = GetComponent<CharacterController2D>();
        if (_player == null)
            Debug.LogError("This script must be attached to a player <CharacterController2D>");
    }

    // Start is called before the first frame update
    void Start()
    {
        // Execute is invoked by its method name, so renaming it stops every tick. With the
        // defaults, the first tick comes at 0 seconds and then one every 5 seconds.
        InvokeRepeating("Execute", this.initialTime, this.repeatRate);
    }

    public void Execute()
    {
        // While the player cannot move, no counter advances, so the schedule pauses rather than
        // catching up.
        if (_player.CanMove)
        {
            if (this.virusDamageValue != 0)
                this.DoVirusDamage();

            if (this.hungerDamageValue != 0)
                this.DoHungerDamage();

            if (this.hungerIncrementValue != 0)
                this.DoHungerIncrement();

            if (this.virusHealingValue != 0)
                this.DoVirusHealing();

            if (this.satiationHealingValue != 0)
                this.DoSatiationHealing();
        }
    }

    private void DoVirusDamage()
    {
        ++_virusDamageAccumulator;
        // The high virus load is checked first. With the defaults, 10 or more viruses cause damage
        // every tick (threshold 1), 5 to 9 every second tick, and fewer than 5 never. The counter
        // still grows in the meantime, so damage can land on the first tick after the count
        // reaches 5.
        if (_player.viruses >= this.minimumVirusValueForHighDamage && _virusDamageAccumulator >= highVirusDamageAccumulatorThreshold)
        {
            this._player.Damage(virusDamageValue);
            this._virusDamageAccumulator = 0;
        }
        else if (_player.viruses >= this.minimumVirusValueForLowDamage && _virusDamageAccumulator >= lowVirusDamageAccumulatorThreshold)
        {
            this._player.Damage(virusDamageValue);
            this._virusDamageAccumulator = 0;
        }
    }

    private void DoHungerDamage()
    {
        ++_hungerDamageAccumulator;
        // With the defaults, satiation below 2 causes damage every tick and satiation from 2 to 5
        // every fourth tick. Above 5 there is no damage, though the counter keeps rising.
        if (_player.satiation < this.minimumSatiationValueForLowDamage && _hungerDamageAccumulator >= highHungerDamageAccumulatorThreshold)
        {
            this._player.Damage(hungerDamageValue);
            this._hungerDamageAccumulator = 0;
        }
        else if (_player.satiation <= this.maximumSatiationValueForLowDamage && _hungerDamageAccumulator >= lowHungerDamageAccumulatorThreshold)
        {
            this._player.Damage(hungerDamageValue);
            this._hungerDamageAccumulator = 0;
        }
    }

    private void DoHungerIncrement()
    {
        ++_hungerIncrementAccumulator;
        if(_hungerIncrementAccumulator >= hungerIncrementAccumulatorThreshold)
        {
            // Passes the negated increment to Eat; with the defaults, Eat(-1) runs every seventh
            // tick, which is 35 seconds at a repeat rate of 5.
            this._player.Eat(-hungerIncrementValue);
            this._hungerIncrementAccumulator = 0;
        }
    }

    public void DoVirusHealing()
    {
        ++this._virusHealingAccumulator;
        if (_virusHealingAccumulator >= virusHealingAccumulatorThreshold)
        {
            this._player.Heal(virusHealingValue);
            this._virusHealingAccumulator = 0;
        }
    }

    private void DoSatiationHealing()
    {
        ++_satiationHealingAccumulator;
        if (_player.satiation >= minimumSatiationValueForSatiationHealing && _satiationHealingAccumulator >= satiationHealingAccumulatorThreshold)
        {
            // Heals through Damage with a negated value; with the defaults, this gives 1 point
            // every second tick while satiation is at least 10.
            this._player.Damage(-satiationHealingValue);
            this._satiationHealingAccumulator = 0;
        }
    }
}
