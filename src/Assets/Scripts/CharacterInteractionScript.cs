using SyneDor.Character;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// A generic script that can be attached to the player or any AI character.
/// It acts as an abstraction to some functions like movement and attacking and
/// assist with resolving other functionality like AI decisions.
/// </summary>
public class CharacterInteractionScript : MonoBehaviour
{
    [SerializeField]
    private float _movementScalar;

    [SerializeField]
    private float _maxSpeed;

    [SerializeField]
    private float _health;

    [SerializeField]
    private CharacterTypes _charType;

    [SerializeField]
    private float _movementRandomizationScalar;

    [SerializeField]
    private List<AttackTypes> _attacksList;

    private Rigidbody2D _rBody;
    private float _initialHealth;
    private AttackDataManagerScript _attackDataManager;
    private ScoreboardManagerScript _scoreManager;

    private bool _canAttack = true;
    private bool _isAlive = true;

    private Animator _anim;
    private SpriteRenderer _sprite;

    SoundManager soundManager;

    /// <summary>
    /// _initialHealth is the inspector value captured here. It caps healing and is the denominator
    /// of PercentageHealth.
    /// </summary>
    private void Awake()
    {
        _anim = GetComponent<Animator>();
        _sprite = GetComponent<SpriteRenderer>();
        _rBody = GetComponent<Rigidbody2D>();

        _initialHealth = _health;

        // Initialize the attacks list to remove duplicates
        List<AttackTypes> actualAttacksList = new List<AttackTypes>();
        // Duplicates are dropped while first-seen order is kept, so Contains checks and the AI's
        // list stay consistent.
        foreach (AttackTypes attack in _attacksList)
        {
            if (!actualAttacksList.Contains(attack))
            {
                actualAttacksList.Add(attack);
            }
        }
        _attacksList = actualAttacksList;

        _attackDataManager = GameObject.FindGameObjectWithTag("AttackDataManager").GetComponent<AttackDataManagerScript>();
        _scoreManager = GameObject.FindGameObjectWithTag("ScoreboardManager").GetComponent<ScoreboardManagerScript>();

        soundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
    }

    /// <summary>
    /// Causes the character to move in a specific direction.
    /// </summary>
    /// <param name="direction">The direction the character should move in</param>
    public void Move(Vector2 direction)
    {
        // Normalizing makes the force always MovementScalar, whatever the input length; a zero
        // vector adds none. The cap below acts on the current velocity, and the force is applied
        // in the next physics step.
        _rBody.AddForce(direction.normalized * MovementScalar);
        // Cap the character's speed
        if (_rBody.velocity.magnitude > MaxSpeed)
        {
            _rBody.velocity = _rBody.velocity.normalized * MaxSpeed;
        }
    }

    public void Halt()
    {
        // Forcefully cut the velocity of the object to a stop
        _rBody.velocity = Vector2.zero;
    }

    /// <summary>
    /// Causes the character to look in a specific direction.
    /// </summary>
    /// <param name="direction">The direction the character should look in</param>
    public void Look(Vector2 direction)
    {
        // Face the sprite left or right; the transform's rotation is left to the arms and death
        _sprite.flipX = direction.x < 0;
    }

    /// <summary>
    /// Causes the character to enter into an attack state for a specific attack in a certain direction
    /// and applies a timeout on future attacks.
    /// </summary>
    /// <param name="direction">The direction the character should attack in</param>
    /// <param name="attackType">The type of attack to use</param>
    public void PerformAttack(Vector2 direction, AttackTypes attackType)
    {
        // Calls during cooldown or after death return silently, before the type is validated.
        if (!_canAttack || !_isAlive)
        {
            return;
        }
        if (!_attacksList.Contains(attackType))
        {
            throw new ArgumentException("The provided type (namely '" + attackType +
                                        "') is not a valid attack for this character.");
        }
        _canAttack = false;
        float attackTimeout = _attackDataManager.GetAttackTimeout(attackType);
        if (attackTimeout <= 0)
        {
            throw new ArgumentException("The provided timeout (" + attackTimeout +
                                        ") is less than (or equal to) zero.");
        }
        // Invoked by name, so renaming EnableAttacking would leave the character unable to attack
        // again.
        Invoke("EnableAttacking", attackTimeout);

        // A zero direction stays zero, and Atan2(0, 0) is 0, so projectiles then face +x.
        direction.Normalize();

        switch (attackType)
        {
            // Cast a fireball projectile in the direction
            case AttackTypes.WizardFireBall:
                {
                    // Setup the rotation for the projectile
                    float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                    Quaternion rotationToApply = Quaternion.AngleAxis(angle, Vector3.forward);
                    // Begin the spell by instantiating the projectile
                    GameObject projectile = _attackDataManager.GetAttackPrefab(attackType);
                    Instantiate(projectile, _rBody.position, rotationToApply);

                    _anim.SetBool("Attacking", true);

                    soundManager.PlayAttackSound(attackType);
                    break;
                }
            // Cast a blast of fire in every direction
            case AttackTypes.RaidBossFireBarrage:
                {
                    // Delegate the actual functionality to a coroutine
                    StartCoroutine(CircularAttackHelper(270.0f, 1000.0f, 30.0f, 0.02f, AttackTypes.RaidBossFireBarrage));
                    // The barrage fires 25 projectiles at 270°, 300°, ... up to 990° (just over
                    // two turns), one every 0.02 s, so it lasts at least 0.5 s.
                    _anim.SetBool("Attacking", true);

                    soundManager.PlayAttackSound(attackType);
                    break;
                }
            // Cast a projectile that heals
            case AttackTypes.WizardHealingBolt:
                {
                    // Setup the rotation for the projectile
                    float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                    Quaternion rotationToApply = Quaternion.AngleAxis(angle, Vector3.forward);
                    // Begin the spell by instantiating the projectile
                    GameObject projectile = _attackDataManager.GetAttackPrefab(attackType);
                    Instantiate(projectile, _rBody.position, rotationToApply);

                    _anim.SetBool("Attacking", true);

                    soundManager.PlayAttackSound(attackType);
                    break;
                }
            case AttackTypes.RaidBossSword:
                {
                    break;
                }
            // A simple hit, invisible; only plays the animation and sound
            case AttackTypes.SpiritHit:
                {
                    _anim.SetBool("Attacking", true);

                    soundManager.PlayAttackSound(attackType);
                    break;
                }
            // Major projectile boulder
            case AttackTypes.SpitterSkag:
                {
                    // Setup the rotation for the projectile
                    float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                    Quaternion rotationToApply = Quaternion.AngleAxis(angle, Vector3.forward);
                    // Begin the spell by instantiating the projectile
                    GameObject projectile = _attackDataManager.GetAttackPrefab(attackType);
                    Instantiate(projectile, _rBody.position, rotationToApply);
                    _anim.SetBool("Attacking", true);

                    soundManager.PlayAttackSound(attackType);
                    break;
                }
            // A simple hit, invisible; only plays the animation and sound
            case AttackTypes.CrawlerHit:
                {
                    _anim.SetBool("Attacking", true);

                    soundManager.PlayAttackSound(attackType);
                    break;
                }
            // Deals damage to a raid boss in the attack direction
            case AttackTypes.WarriorSwing:
                {
                    float attackRange = _attackDataManager.GetAttackRange(AttackTypes.WarriorSwing);
                    // Only colliders on the "RaidBoss" layer are hit. The ray stops at the first
                    // one within the attack's range.
                    int layerMask = 1 << LayerMask.NameToLayer("RaidBoss");
                    RaycastHit2D hit = Physics2D.Raycast(_rBody.position, direction, attackRange, layerMask);
                    if (hit.collider != null)
                    {
                        CharacterInteractionScript hitChar = hit.collider.gameObject.GetComponent<CharacterInteractionScript>();
                        if (hitChar != null)
                        {
                            hitChar.TakeDamage(_attackDataManager.GetAttackDamage(AttackTypes.WarriorSwing));
                        }
                    }

                    _anim.SetBool("Attacking", true);

                    soundManager.PlayAttackSound(attackType);
                    break;
                }
            case AttackTypes.ArrowToTheKnee:
                {
                    // Setup the rotation for the projectile
                    float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                    Quaternion rotationToApply = Quaternion.AngleAxis(angle, Vector3.forward);
                    // Begin the spell by instantiating the projectile
                    GameObject projectile = _attackDataManager.GetAttackPrefab(attackType);
                    Instantiate(projectile, _rBody.position, rotationToApply);
                    _anim.SetBool("Attacking", true);

                    soundManager.PlayAttackSound(attackType);
                    break;
                }
            // Any attack in AttackList without a case here throws, after the cooldown has already
            // started.
            default:
                {
                    throw new NotImplementedException("The type provided (namely '" + attackType + "')is not handled.");
                }
        }
    }

    private IEnumerator CircularAttackHelper(float degreeStart, float degreeEnd, float degreeChange, float timeDelay, AttackTypes attackType)
    {
        // A non-positive step would never reach degreeEnd. As an iterator, these checks run only
        // when StartCoroutine first advances it.
        if (0.0f >= degreeChange)
        {
            throw new ArgumentException("The degreeChange parameter was less than zero.");
        }
        if (degreeStart >= degreeEnd)
        {
            throw new ArgumentException("The parameter degreeStart MUST be smaller than degreeEnd");
        }
        if (0.0f >= timeDelay)
        {
            throw new ArgumentException("The timeDelay parameter was less than zero.");
        }

        float currentDegree = degreeStart;
        while (currentDegree < degreeEnd)
        {
            GameObject projectile = _attackDataManager.GetAttackPrefab(attackType);
            // FireballScript launches along the rotated +x axis, so 0° travels right and 270°
            // travels down.
            Instantiate(projectile, _rBody.position, Quaternion.Euler(new Vector3(0.0f, 0.0f, currentDegree)));
            currentDegree += degreeChange;
            // The body's position is re-read on each spawn, so a moving caster spreads the ring
            // along its path.
            yield return new WaitForSeconds(timeDelay);
        }
    }

    /// <summary>
    /// Causes the character to take damage.
    /// </summary>
    /// <param name="amountOfDamage">The amount of damage to take</param>
    public void TakeDamage(float amountOfDamage)
    {
        // A negative amount heals, but health is capped at _initialHealth. Example: 80 of 100
        // healed by -30 is clamped to -20, ending at 100.
        if (!_isAlive)
        {
            return;
        }
        // Any amount becomes zero here, heals included.
        if (_health <= 0)
        {
            // If we are currently at zero or below, why accept more damage?
            amountOfDamage = 0.0f;
        }
        else if (_health - amountOfDamage > _initialHealth)
        {
            // If we would become too healthy, just go to max
            amountOfDamage = _initialHealth - _health;
        }

        if (_charType == CharacterTypes.Hero)
        {
            // Min counts only the health actually lost. Example: 30 damage at 10 health scores 10.
            // A heal passes a negative value.
            _scoreManager.IncreaseScore(Mathf.Min(amountOfDamage, _health));
        }

        _health -= amountOfDamage;
        // Death runs once, since the _isAlive check at the top returns early from then on.
        if (_health <= 0)
        {
            OnCharacterDeath();
        }
    }

    private void EnableAttacking()
    {
        _canAttack = true;
    }

    /// <summary>
    /// Disabling every collider stops the body blocking, being hit by raycasts and triggering
    /// projectiles. High gravity drops it, the rotation lays it flat, and after 5 s Suicide stops
    /// it.
    /// </summary>
    private void OnCharacterDeath()
    {
        _isAlive = false;
        // Make the player's body dead
        Collider2D[] colliders = GetComponents<Collider2D>();
        foreach(Collider2D collider in colliders)
        {
            collider.enabled = false;
        }
        _rBody.gravityScale = 40.0f;
        transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -90.0f));
        Invoke("Suicide", 5.0f);
    }

    /// <summary>
    /// Invoked by name. It only freezes the body; the GameObject stays in the scene.
    /// </summary>
    private void Suicide()
    {
        _rBody.gravityScale = 0.0f;
        Halt();
    }

    #region Getters/Setters

    public float MovementScalar { get { return _movementScalar; } }
    public float MaxSpeed { get { return _maxSpeed; } }
    public List<AttackTypes> AttackList { get { return _attacksList; } }
    public float Health { get { return _health; } }
    public float InitialHealth { get { return _initialHealth; } }
    /// <summary>
    /// Falls below zero after an overkill hit, because damage past zero is not clamped.
    /// </summary>
    public float PercentageHealth { get { return _health / _initialHealth; } }
    public CharacterTypes CharType { get { return _charType; } }
    public bool CanAttack { get { return _canAttack; } }
    public float MovementRandomizationScalar { get { return _movementRandomizationScalar; } }
    public bool IsAlive { get { return _isAlive; } }

    #endregion
}
