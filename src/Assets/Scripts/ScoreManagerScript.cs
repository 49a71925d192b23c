/*
 * MonoBehaviour whose only member is an empty public constructor.
 */
using UnityEngine;

using SyneDor.Character;
public class ScoreManagerScript : MonoBehaviour {

	public ScoreManagerScript ()
    {
		
	}
}
