/*
 * Creates a health bar for the object tagged RaidBoss and for each object tagged Hero on wake,
 * then moves and rescales every bar each frame. Bars are parented under this manager and kept in a
 * map keyed by character object. Awake, Update and TrackNewCharacter all share that map, and
 * TrackNewCharacter adds characters that appear later. Each bar sits at its character's position
 * plus the offsets for that character type. Its x scale follows health divided by initial health.
 */
using System.Collections.Generic;
using UnityEngine;

using SyneDor.Character;

public class HealthBarManagerScript : MonoBehaviour
{
    [SerializeField]
    private GameObject _raidBossHealthBar;
    [SerializeField]
    private GameObject _heroHealthBar;
    [SerializeField]
    private float _heroBarOffsetVertical = 0.0f;
    [SerializeField]
    private float _heroBarOffsetHorizontal = 0.0f;
    [SerializeField]
    private float _raidBossBarOffsetVertical = 0.0f;
    [SerializeField]
    private float _raidBossBarOffsetHorizontal = 0.0f;

    /// <summary>
    /// Each character object maps to its bar instance; assigning an existing key replaces the
    /// stored bar.
    /// </summary>
    private Dictionary<GameObject, GameObject> _healthBars;

	private void Awake ()
    {
        _healthBars = new Dictionary<GameObject, GameObject>();

        // One RaidBoss-tagged object is expected here; e.g. a boss at (2, 3) with offsets 0.5
        // horizontal and 1 vertical gets its bar at (2.5, 4).
        GameObject raid = GameObject.FindGameObjectWithTag("RaidBoss");
        Vector2 raidPos = raid.transform.position;
        raidPos.x += _raidBossBarOffsetHorizontal;
        raidPos.y += _raidBossBarOffsetVertical;
        GameObject raidHealthBar = Instantiate(_raidBossHealthBar, raidPos, Quaternion.identity, this.transform);
        _healthBars[raid] = raidHealthBar;
        
        GameObject[] heroes = GameObject.FindGameObjectsWithTag("Hero");
        foreach (GameObject hero in heroes)
        {

            Vector2 heroPos = hero.transform.position;
            heroPos.x += _heroBarOffsetHorizontal;
            heroPos.y += _heroBarOffsetVertical;
            GameObject heroHealthBar =  Instantiate(_heroHealthBar, heroPos, Quaternion.identity, this.transform);
            _healthBars[hero] = heroHealthBar;
        }
	}
	
	private void Update ()
    {
		// The type is read from CharacterInteractionScript every frame, so every tracked object
		// needs that component.
		foreach (GameObject char_obj in _healthBars.Keys)
        {

            CharacterInteractionScript charScript = char_obj.GetComponent<CharacterInteractionScript>();

            // Draw position based on character type
            Vector2 charPos = char_obj.transform.position;
            SyneDor.Character.CharacterTypes charType = charScript.CharType;
            if(charType == SyneDor.Character.CharacterTypes.Hero)
            {
                charPos.x += _heroBarOffsetHorizontal;
                charPos.y += _heroBarOffsetVertical;
            }
            else if (charType == SyneDor.Character.CharacterTypes.RaidBoss)
            {
                charPos.x += _raidBossBarOffsetHorizontal;
                charPos.y += _raidBossBarOffsetVertical;
            }
            else
            {
                // Only Hero and RaidBoss have offsets; any other type, such as Minion, throws and
                // ends this frame's loop.
                throw new System.ArgumentException("The passed in object's char type was not handled!");
            }

            _healthBars[char_obj].transform.position = charPos;


            // Draw the proper health percentage
            float healthPercent = charScript.Health / charScript.InitialHealth;
            // A negative ratio would mirror the bar, so it is clamped at zero; it is not clamped
            // above one.
            if(healthPercent < 0) { healthPercent = 0; }
            Vector3 healthScale = new Vector3(healthPercent, 1, 1);
            _healthBars[char_obj].transform.localScale = healthScale;
        }
	}

    /// <summary>
    /// Repeats the Awake setup for one character, choosing the prefab and offsets by type and
    /// throwing for any type but Hero or RaidBoss.
    /// </summary>
    public void TrackNewCharacter(GameObject charObj)
    {
        GameObject barObject;

        Vector2 charPos = charObj.transform.position;
        SyneDor.Character.CharacterTypes charType = charObj.GetComponent<CharacterInteractionScript>().CharType;
        if (charType == SyneDor.Character.CharacterTypes.Hero)
        {
            barObject = _heroHealthBar;
            charPos.x += _heroBarOffsetHorizontal;
            charPos.y += _heroBarOffsetVertical;
        }
        else if (charType == SyneDor.Character.CharacterTypes.RaidBoss)
        {
            barObject = _raidBossHealthBar;
            charPos.x += _raidBossBarOffsetHorizontal;
            charPos.y += _raidBossBarOffsetVertical;
        }
        else
        {
            throw new System.ArgumentException("The passed in object's char type was not handled!");
        }

        GameObject healthBar = Instantiate(barObject, charPos, Quaternion.identity, this.transform);
        _healthBars[charObj] = healthBar;
    }
}
