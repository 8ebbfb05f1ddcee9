/*
 * Pulses the scale between 1 and 1 + maxScale, each half taking 0.71 seconds. The first half
 * shrinks, because forward starts false. With maxScale 0.5 the ring goes from 1.5 down to 1 and
 * back.
 */
using UnityEngine;

public class SelectionRing : MonoBehaviour {

	private float starTime;
	private bool forward;

	private float duration = 0.71f;
	public float maxScale = 0.5f;
	// Use this for initialization
	void Start () {
		starTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		float current = (Time.time - starTime) / duration;
		while ( current > 1 ){
			current--;
			forward = !forward;
			starTime = Time.time;
		}
		
		if (forward) {
			transform.localScale = Vector3.one + current * maxScale * Vector3.one; 
		} else {
			transform.localScale = Vector3.one + (1 - current) * maxScale * Vector3.one;
		}
	}
}
