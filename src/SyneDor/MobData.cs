/*
 * Bundles a character's GameObject with its Rigidbody2D and CharacterInteractionScript, fetched
 * once in the constructor, so the AI manager reads positions and issues commands without repeated
 * lookups. A missing component leaves its property null.
 */
using UnityEngine;

namespace SyneDor
{
    namespace AI
    {
        public class MobData
        {
            private GameObject _gameObject;
            private Rigidbody2D _rBody;
            private CharacterInteractionScript _charController;

            public MobData(GameObject mobGameObject)
            {
                _gameObject = mobGameObject;
                _rBody = mobGameObject.GetComponent<Rigidbody2D>();
                _charController = mobGameObject.GetComponent<CharacterInteractionScript>();
            }

            public GameObject GameObject { get { return _gameObject; } }
            public Rigidbody2D RBody { get { return _rBody; } }
            public CharacterInteractionScript CharInteracScript { get { return _charController; } }
        }
    }
}
