/*
 * Holds one attack's inspector-set values: type, reach, damage, spawned prefab and cooldown. The
 * private serialized fields can be edited in the inspector but are only read through the getters.
 */
using UnityEngine;

namespace SyneDor.Character
{
    /// <summary>
    /// Represents all data about a specific type of attack.
    /// </summary>
    [System.Serializable]
    public struct AttackData
    {
        [SerializeField]
        private AttackTypes _attackType;
        [SerializeField]
        private float _range;
        [SerializeField]
        private int _damage;
        [SerializeField]
        private GameObject _prefab;
        [SerializeField]
        private float _attackTimeout;

        #region Getters

        public AttackTypes Type { get { return _attackType; } }
        public float Range { get { return _range; } }
        public int Damage { get { return _damage; } }
        public GameObject Prefab { get { return _prefab; } }
        /// <summary>
        /// Seconds; CharacterInteractionScript throws for zero or negative values.
        /// </summary>
        public float Timeout { get { return _attackTimeout; } }

        #endregion
    }

}
