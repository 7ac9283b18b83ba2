using UnityEngine;

/// <summary>
/// An actor of the credits, moved by the AnimatedObjectManager's steps. The sprite faces right
/// unless flipped; the Animator, if there is one, has the bools "Walking", "Running" and "Jumping".
/// </summary>
public class AnimatedObject : MonoBehaviour
{
    public float WalkSpeed = 1.0f;
    public float RunSpeed = 2.0f;
    [Tooltip("The animator's speed while idle.")]
    public float IdleSpeed = 1.0f;
    public float JumpSpeed = 2.0f;
    public float JumpHeight = 1.0f;
    [Tooltip("The chance, for each second idling, to turn round.")]
    public float RandomFlipChance;

    protected AnimatedObjectManager m_Manager;
    protected Vector3 m_InitialPosition;
    protected string m_CurrentAnimationName;

    Animator m_Animator;
    SpriteRenderer m_SpriteRenderer;
    bool m_Moving;
    float m_Speed;
    Vector3 m_Target;
    // Where a jump comes down; the target itself for a walk or a run.
    Vector3 m_Landing;
    float m_IdleTime;

    protected void Awake()
    {
        m_Manager = FindObjectOfType<AnimatedObjectManager>();
        m_InitialPosition = transform.position;
        m_Animator = GetComponent<Animator>();
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        Animate(null, IdleSpeed);
    }

    public void Walk(float deltaX, string animationName = null)
    {
        var target = transform.position + new Vector3(deltaX, 0.0f);
        Move(target, target, WalkSpeed, "Walking", animationName);
    }

    public void Run(float deltaX, string animationName = null)
    {
        var target = transform.position + new Vector3(deltaX, 0.0f);
        Move(target, target, RunSpeed, "Running", animationName);
    }

    /// <summary>
    /// Up by JumpHeight halfway along deltaX, then down at its end.
    /// </summary>
    public void Jump(float deltaX, string animationName = null)
    {
        Move(transform.position + new Vector3(deltaX / 2.0f, JumpHeight),
             transform.position + new Vector3(deltaX, 0.0f), JumpSpeed, "Jumping", animationName);
    }

    /// <summary>
    /// Idles where it is. The current animation name is kept and nothing is reported.
    /// </summary>
    public void Stop()
    {
        m_Moving = false;
        m_IdleTime = 0.0f;
        Animate(null, IdleSpeed);
    }

    void Move(Vector3 target, Vector3 landing, float speed, string state, string animationName)
    {
        m_Target = target;
        m_Landing = landing;
        m_Speed = speed;
        m_Moving = true;
        m_CurrentAnimationName = animationName;
        if (landing.x != transform.position.x)
        {
            m_SpriteRenderer.flipX = landing.x < transform.position.x;
        }
        Animate(state, 1.0f);
    }

    void Update()
    {
        if (!m_Moving)
        {
            // People have a random chance to flip the way they are facing when they idle.
            m_IdleTime += Time.deltaTime;
            if (m_IdleTime >= 1.0f)
            {
                m_IdleTime -= 1.0f;
                if (Random.value < RandomFlipChance)
                {
                    m_SpriteRenderer.flipX = !m_SpriteRenderer.flipX;
                }
            }
            return;
        }

        // MoveTowards returns the target itself on arrival; read back under a parent it may differ.
        var position = Vector3.MoveTowards(transform.position, m_Target, m_Speed * Time.deltaTime);
        transform.position = position;
        if (position.Equals(m_Target))
        {
            if (!m_Target.Equals(m_Landing))
            {
                m_Target = m_Landing;
            }
            else
            {
                Stop();
                if (!string.IsNullOrEmpty(m_CurrentAnimationName))
                {
                    m_Manager.OnAnimationComplete(m_CurrentAnimationName);
                }
            }
        }
    }

    void Animate(string state, float speed)
    {
        if (m_Animator != null)
        {
            m_Animator.SetBool("Walking", state == "Walking");
            m_Animator.SetBool("Running", state == "Running");
            m_Animator.SetBool("Jumping", state == "Jumping");
            m_Animator.speed = speed;
        }
    }
}
