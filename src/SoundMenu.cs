/*
 * Its Start, Update and EnableSound bodies are empty, so it changes nothing when attached or
 * called.
 */
using UnityEngine;

public class SoundMenu : MonoBehaviour {

	void Start ()
    {
	
	}
	
	void Update () {
	
	}

    public void EnableSound(){
        
    }
}
