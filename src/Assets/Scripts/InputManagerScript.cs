/*
 * Turns keyboard and mouse input into actions on the player found by a serialized tag: movement,
 * facing the mouse, attacking, toggling the sword, and debug spawning of runes and tiles. Awake
 * caches the player's components. Update uses them every frame unless the pause menu reports
 * paused.
 */
using UnityEngine;

using SyneDor.Character;

public class InputManagerScript : MonoBehaviour {

    [SerializeField]
    private string _playerTag;
    
    private GameObject _playerGameObj;
    private CharacterInteractionScript _playerController;
    private ArmFollowScript _playerArmController;
    private Rigidbody2D _playerRBody;

    [SerializeField]
    private PauseMenuScript _pauseMenu;
    [SerializeField]
    private GameObject _crawlerRune;
    [SerializeField]
    private GameObject _spiritRune;
    [SerializeField]
    private GameObject _spitterRune;
    [SerializeField]
    private GameObject _tarTile;
    [SerializeField]
    private GameObject _lavaTile;

    /// <summary>
    /// The tagged object needs CharacterInteractionScript, Rigidbody2D and ArmFollowScript, since
    /// Update uses all three.
    /// </summary>
    void Awake()
    {
        _playerGameObj = GameObject.FindGameObjectWithTag(_playerTag);
        _playerController = _playerGameObj.GetComponent<CharacterInteractionScript>();
        _playerRBody = _playerGameObj.GetComponent<Rigidbody2D>();
        _playerArmController = _playerGameObj.GetComponent<ArmFollowScript>();
    }

    void Update()
    {
        Vector2 dir = new Vector2();

        if(!(_pauseMenu.paused()))
        {
            // Opposite keys cancel and diagonals are not normalized: W+D gives (1, 1), while W+S
            // gives zero and skips Move.
            if(Input.GetKey(KeyCode.W)) { dir.y += 1; }
            if (Input.GetKey(KeyCode.A)) { dir.x -= 1; }
            if (Input.GetKey(KeyCode.S)) { dir.y -= 1; }
            if (Input.GetKey(KeyCode.D)) { dir.x += 1; }

            if (Vector2.zero != dir)
            {
                _playerController.Move(dir);
            }

            

            // Spawner testing
            Vector2 createPos = new Vector2((transform.position.x + Random.value), (transform.position.y + Random.value));
            // Random.value lies in [0, 1], so spawns land within one unit right of and above this
            // manager, with at most one spawn per frame; lower number keys win.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                Instantiate(_crawlerRune, createPos, Quaternion.identity, this.transform);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                Instantiate(_spiritRune, createPos, Quaternion.identity, this.transform);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                Instantiate(_spitterRune, createPos, Quaternion.identity, this.transform);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                Instantiate(_tarTile, createPos, Quaternion.identity, this.transform);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                Instantiate(_lavaTile, createPos, Quaternion.identity, this.transform);
            }

            // The direction runs from the player's rigidbody to the mouse in world space; Look is
            // skipped when the mouse sits exactly on the player.
            Vector2 mouse_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 point_at = _playerRBody.position;
            Vector2 look_dir = (mouse_pos - point_at);
            if (Vector2.zero != look_dir)
            {
                _playerController.Look(look_dir);
            }

            if (Input.GetMouseButtonDown(0))
            {
                // Left click fires RaidBossFireBarrage along look_dir, even when it is zero.
                _playerController.PerformAttack(look_dir, AttackTypes.RaidBossFireBarrage);
            }
            if(Input.GetMouseButtonDown(1))
            {
                // GetMouseButtonDown is true only on the press frame, so each right click flips
                // UseSword once.
                _playerArmController.UseSword = !_playerArmController.UseSword;
            }
        }
    }


}
