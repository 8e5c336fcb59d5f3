/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class PlayerSelector : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
