/*
 * Moves this object each frame to the mouse cursor's world position, flattened onto z = 0.
 */
using UnityEngine;

public class Distance : MonoBehaviour
{
	public GameObject Target;
	public bool inRange;

	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
        
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        transform.position = mousePos;
    }
}
