/*
 * Lets a sword collider damage characters on behalf of the character set in the Inspector. The
 * sprite is fully opaque while that character can attack and 40% opaque otherwise. Damage for this
 * attack type comes from the AttackDataManager-tagged object.
 */
using UnityEngine;

using SyneDor.Character;

public class SwordTriggerScript : MonoBehaviour {

    [SerializeField]
    private GameObject _mainCharacterObject;
    [SerializeField]
    private AttackTypes _attackType;
    private CharacterInteractionScript _mainCharController;
    private AttackDataManagerScript _attackDataManager;


    private SpriteRenderer sprite;

    void Awake()
    {
        _mainCharController = _mainCharacterObject.GetComponent<CharacterInteractionScript>();
        _attackDataManager = GameObject.FindGameObjectWithTag("AttackDataManager").GetComponent<AttackDataManagerScript>();
        sprite = this.GetComponent<SpriteRenderer>();

    }


    void Update ()
    {
        if(_mainCharController.CanAttack)
        {
            sprite.color = new Vector4(sprite.color.r, sprite.color.g, sprite.color.b, 1);
        }
        else
        {
            sprite.color = new Vector4(sprite.color.r, sprite.color.g, sprite.color.b, 0.4f);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Touches while the wielder cannot attack have no effect.
        if(!_mainCharController.CanAttack) { return; }

        // Hit something
        CharacterInteractionScript hitChar = coll.GetComponent<CharacterInteractionScript>();
        // Colliders without CharacterInteractionScript are ignored; otherwise the attack is
        // registered on the wielder with a zero direction before damage is applied.
        if (null != hitChar)
        {
            // We need to perform an attack on this axe
            _mainCharController.PerformAttack(new Vector2(), _attackType);

            float damage = _attackDataManager.GetAttackDamage(_attackType);
            hitChar.TakeDamage(damage);
        }
    }
}
