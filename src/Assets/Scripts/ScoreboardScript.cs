using UnityEngine;
using UnityEngine.UI;

public class ScoreboardScript : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Start replaces whatever text the component had.
        this.GetComponent<Text>().text = "29";
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Looks the Text component up again on every access.
    /// </summary>
    private string Text
    {
        get { return this.GetComponent<Text>().text; }
        set { this.GetComponent<Text>().text = value; }
    }
}
