using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The player. GameManager.LoadPlayerState writes the saved stats into the public fields in its
/// Awake, so nothing here resets them. The hunger and virus thresholds are the Tick's beside it.
/// </summary>
public class CharacterController2D : MonoBehaviour
{
    public float health;
    public float satiation;
    public float viruses;
    public int coins;
    public int maximumHealth = 10;
    public int maximumViruses = 10;
    public float criticalHealth = 3;
    public float speed = 5;
    public float jumpSpeed = 10;
    public float secondsToRespawn = 1;
    public AudioClip PlaceItemSFX;

    public bool CanMove { get; private set; } = true;
    public bool HasMaskOn { get; private set; }

    private Rigidbody2D _rigidbody;
    private Animator _animator;
    private AudioSource _audioSource;
    private SpriteRenderer _spriteRenderer;
    private int _jumps;
    private bool _canDoubleJump;
    private bool _spawned;
    private Vector3 _spawnLocation;

    // Read from GameManager's Awake too, so it is not cached in ours.
    private Tick Thresholds => GetComponent<Tick>();

    /// <summary>
    /// Placed on first use: the first Start that asks (ours or another's, as ShipCourse's), when
    /// every Awake has run, so GameManager has loaded the checkpoint and the Respawners their
    /// positions.
    /// </summary>
    public Vector3 SpawnLocation
    {
        get
        {
            Spawn();
            return _spawnLocation;
        }
    }

    void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        Spawn();
        // Worn again in each scene while the Mask is held.
        HasMaskOn = Inventory.Instance.Contains("Mask");
    }

    private void Spawn()
    {
        if (_spawned)
        {
            return;
        }
        _spawned = true;
        var respawner = GameManager.Instance.WhereToSpawn();
        if (respawner != null)
        {
            transform.position = respawner.Position;
            if (respawner.FlipPlayer)
            {
                _spriteRenderer.flipX = !_spriteRenderer.flipX;
            }
        }
        _spawnLocation = transform.position;
    }

    void Update()
    {
        if (!CanMove)
        {
            return;
        }

        float move = CrossPlatformInputManager.GetAxis("Horizontal");
        Vector2 velocity = _rigidbody.velocity;
        velocity.x = move * speed;

        if (move != 0)
        {
            _spriteRenderer.flipX = move < 0;
        }

        // One jump from the ground, a second in the air after the power-up.
        if (CrossPlatformInputManager.GetButtonDown("Jump") && _jumps < (_canDoubleJump ? 2 : 1))
        {
            _jumps++;
            velocity.y = jumpSpeed;
        }

        _rigidbody.velocity = velocity;
        _animator.SetFloat("Speed", Mathf.Abs(move));
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        _jumps = 0;
    }

    /// <summary>
    /// Not kept across scene loads: GameStateManager calls it again on each scene entry.
    /// </summary>
    public void EnableDoubleJump()
    {
        _canDoubleJump = true;
    }

    public void DoBounce()
    {
        _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, jumpSpeed);
    }

    private void Stop()
    {
        CanMove = false;
        _rigidbody.velocity = Vector2.zero;
    }

    /// <summary>
    /// A negative amount heals. Hearts lost count in the stats; the game is over at 0.
    /// </summary>
    public void Damage(float amount)
    {
        float before = health;
        health = Mathf.Clamp(health - amount, 0, maximumHealth);

        if (health < before)
        {
            PlayerState.UpdateStatHeartsLost(before - health);
        }

        GameManager.Instance.RefreshGUI();

        if (health <= 0 && before > 0)
        {
            Stop();
            GameManager.Instance.GameOver();
        }
    }

    public void Heal()
    {
        Heal(viruses);
    }

    public void Heal(float amount)
    {
        viruses = Mathf.Max(viruses - amount, 0);
        GameManager.Instance.RefreshGUI();
    }

    /// <summary>
    /// A negative amount makes the player hungrier. The food bar has maximumHealth icons.
    /// </summary>
    public void Eat(int amount)
    {
        satiation = Mathf.Clamp(satiation + amount, 0, maximumHealth);
        GameManager.Instance.RefreshGUI();
    }

    public void UpdateCoins(int amount)
    {
        coins += amount;
        GameManager.Instance.RefreshGUI();
    }

    public void CollectItem(string item)
    {
        Inventory.Instance.TryToAdd(item);
    }

    public void WearMask(bool wear)
    {
        HasMaskOn = wear;
    }

    public bool IsHungry()
    {
        return IsHungry(Thresholds.maximumSatiationValueForLowDamage);
    }

    public bool IsHungry(int threshold)
    {
        return satiation <= threshold;
    }

    public bool IsCriticallyHungry()
    {
        return satiation < Thresholds.minimumSatiationValueForLowDamage;
    }

    public bool IsFull()
    {
        return satiation >= Thresholds.minimumSatiationValueForSatiationHealing;
    }

    public bool IsHealthCritical()
    {
        return health <= criticalHealth;
    }

    public int GetVirusDangerCondition()
    {
        return Thresholds.minimumVirusValueForLowDamage;
    }

    public int GetVirusCriticalCondition()
    {
        return Thresholds.minimumVirusValueForHighDamage;
    }

    public void PlaySound(AudioClip clip)
    {
        if (clip)
        {
            _audioSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Costs a heart. While alive, the player is put back at the latest checkpoint after
    /// secondsToRespawn.
    /// </summary>
    public void Injury(InjuryType injuryType)
    {
        Stop();
        _animator.SetInteger("InjuryType", (int)injuryType);
        _animator.SetTrigger("Injured");
        Damage(1);

        if (health > 0)
        {
            Invoke("Respawn", secondsToRespawn);
        }
    }

    private void Respawn()
    {
        // Drowning and LavaCollision parent the player to themselves.
        transform.SetParent(null);
        var respawner = GameManager.Instance.WhereToSpawn();
        transform.position = respawner != null ? respawner.Position : SpawnLocation;
        CanMove = true;
        GameManager.Instance.OnCharacterRespawn();
    }

    public void Sleep()
    {
        Stop();
        _animator.SetBool("Sleeping", true);
    }

    public void WakeUp()
    {
        _animator.SetBool("Sleeping", false);
        CanMove = true;
        Damage(-1);
    }

    public void Victory()
    {
        Victory(false, 0);
    }

    /// <summary>
    /// With canContinue the pose lasts secondsToContinue, then the player moves on.
    /// </summary>
    public void Victory(bool canContinue, float secondsToContinue)
    {
        Stop();
        _animator.SetBool("Victory", true);

        if (canContinue)
        {
            StartCoroutine(ContinueAfter(secondsToContinue));
        }
    }

    IEnumerator ContinueAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        _animator.SetBool("Victory", false);
        CanMove = true;
    }
}
