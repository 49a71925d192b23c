using UnityEngine;
using System.Collections.Generic;       //Allows us to use Lists. 
using SyneDor.Character;

public class SoundManager : MonoBehaviour
{
	public AudioSource efxSource;                   //Drag a reference to the audio source which will play the sound effects.
	public AudioSource musicSource;                 //Drag a reference to the audio source which will play the music.

    /// <summary>
    /// The first SoundManager to wake becomes instance; later ones destroy their object.
    /// </summary>
    public static SoundManager instance = null;     //Allows other scripts to call functions from SoundManager.  


    public List<GameObject> talkSounds;
    public GameObject magicMissileSound;
    public GameObject bowSound;
    public GameObject crawlerSound;
    public GameObject fireSound;
    public GameObject bossSword;
    public GameObject spiritHit;
    public GameObject warriorSword;


    //Awake is always called before any Start functions
    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)
        {
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a SoundManager.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }


    //Used to play single sound clips.
    public void PlaySingle(AudioClip clip)
	{
		//Set the clip of our efxSource audio source to the clip passed in as a parameter.
		efxSource.clip = clip;

		//Play the clip.
		efxSource.Play ();
	}
    
    
    //Used to switch between music clips.
    public void PlayMusic(AudioClip clip)
	{
		//Set the clip of our musicSource audio source to the clip passed in as a parameter.
		musicSource.clip = clip;

		//Play the clip.
		musicSource.Play();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}


    /// <summary>
    /// Random.Range with ints excludes the max, so index is 1 to 6 and talkSounds needs at least
    /// seven entries; entry 0 is never chosen.
    /// </summary>
    public void PlayTalkSound()
    {
        int index = Random.Range(1, 7);
        Instantiate(talkSounds[index]);
    }

    /// <summary>
    /// Each case spawns a sound prefab; several types share crawlerSound or fireSound, and None
    /// goes to the warning.
    /// </summary>
    public void PlayAttackSound(AttackTypes attackType)
    {
        switch(attackType)
        {
            case AttackTypes.WizardHealingBolt:
                Instantiate(magicMissileSound);
                break;
            case AttackTypes.ArrowToTheKnee:
                Instantiate(bowSound);
                break;
            case AttackTypes.CrawlerHit:
                Instantiate(crawlerSound);
                break;
            case AttackTypes.RaidBossFireBarrage:
                Instantiate(fireSound);
                break;
            case AttackTypes.RaidBossSword:
                Instantiate(bossSword);
                break;
            case AttackTypes.SpiritHit:
                Instantiate(crawlerSound);
                break;
            case AttackTypes.SpitterSkag:
                Instantiate(crawlerSound);
                break;
            case AttackTypes.WarriorSwing:
                Instantiate(crawlerSound);
                break;
            case AttackTypes.WizardFireBall:
                Instantiate(fireSound);
                break;
            default:
                Debug.LogWarning("SoundManager: AttackTypes Outside of expected Enum\n");
                break;
        }
    }
}
