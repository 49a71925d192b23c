/*
 * Launches a projectile along its spawn rotation's right axis and applies _attackType's configured
 * damage to any character it touches. A healing bolt passes through heroes, and every other
 * contact destroys the projectile.
 */
using SyneDor.Character;
using UnityEngine;

public class FireballScript : MonoBehaviour
{
    [SerializeField]
    private float _launchForce;

    [SerializeField]
    private AttackTypes _attackType;

    private AttackDataManagerScript _attackDataManager;

    private void Awake()
    {
        Vector2 direction = transform.rotation * Vector3.right;
        GetComponent<Rigidbody2D>().AddForce(direction * _launchForce);
        _attackDataManager = GameObject.FindGameObjectWithTag("AttackDataManager").GetComponent<AttackDataManagerScript>();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        CharacterInteractionScript charScript = collider.GetComponent<CharacterInteractionScript>();
        if (null != charScript)
        {
            float damage = _attackDataManager.GetAttackDamage(_attackType);
            charScript.TakeDamage(damage);
            // If the configured damage is negative, TakeDamage raises health and caps it at the
            // initial value.
            if (_attackType == AttackTypes.WizardHealingBolt && charScript.CharType == CharacterTypes.Hero)
            {
                return;
            }
        }
        // Otherwise we need to destroy the object no matter what, as we either hit a hero or a wall
        Destroy(gameObject);
    }
}
