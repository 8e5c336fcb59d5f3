/*
 * At start, runs a continuous 1.3x scale pulse on its object, using the time field.
 */
using UnityEngine;


public class UpDownAnimScripts : MonoBehaviour {




    public float mag = 10;
    public float time = 1;

    void Start () {

        Methods.scaleUpDownContinuous(gameObject, 1.3f, time);
    }
	
}
