using UnityEngine;

/// <summary>
/// Rotates so local up points at Target; Target must be set, or Update throws.
/// </summary>
public class rotation : MonoBehaviour {

    public GameObject Target;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // rotate to look at the player
        this.transform.rotation = Quaternion.LookRotation(Vector3.forward, Target.transform.position - this.transform.position);

    }
}
