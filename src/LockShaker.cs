/*
 * Wobbles the object around z by up to 20 degrees, in two sine cycles lasting about a quarter of a
 * second, and ends at zero rotation.
 */
using UnityEngine;

public class LockShaker : MonoBehaviour {

	private float iv;
	private bool shake;

	public void Shake(){
		iv = 0;
		shake = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (shake) {
			iv += 50 * Time.deltaTime;
			if (iv > (4 * Mathf.PI)) {
				iv = 0;
				shake = false;
			}
			Quaternion rot = Quaternion.Euler(0, 0, 20 * Mathf.Sin(iv));
			transform.localRotation = rot;
			
		}
	}
}
