/*
 * Stores the score only as text in the ScoreText-tagged object, parsing it on read and writing it
 * back on set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreboardManagerScript : MonoBehaviour {

    private Text _scoreText;

    void Awake()
    {
        _scoreText = GameObject.FindGameObjectWithTag("ScoreText").GetComponent<Text>();
        _scoreText.text = "0";

    }

    public void IncreaseScore(float amount)
    {
        Score += amount;
    }

    public float Score
    {
        get { float value;
            // Unparsable text reads as -1, and setting zero or less shows 0; e.g. "12" increased
            // by 3 shows "15".
            bool success = float.TryParse(_scoreText.text, out value);
            if(success)
            {
                return value;
            }
            return -1;
        }
        set { if (value <= 0) { _scoreText.text = "0"; } else { _scoreText.text = value.ToString(); } }
    }
}
