using UnityEngine;

public class TestScript : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Logs the fitness value of the first character at startup.
        Debug.Log("Fitnes : " + CA.getFitnessValue("Character_01"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
