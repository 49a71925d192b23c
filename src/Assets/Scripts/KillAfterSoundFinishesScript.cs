/*
 * Destroys its own object after its AudioSource clip's length in seconds, using a delayed call by
 * method name.
 */
using UnityEngine;

public class KillAfterSoundFinishesScript : MonoBehaviour {


    // Use this for initialization
    void Start ()
    {
        AudioSource thisSource = GetComponent<AudioSource>();

        float clipSeconds = thisSource.clip.length;

        Invoke("Suicide", clipSeconds);
	}

    void Suicide()
    {
        Destroy(this.gameObject);
    }
}
