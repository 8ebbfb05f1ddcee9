/*
 * Loops a rotation hint in maxRotate steps, taken from the current stage construct. Each step
 * lasts one second: for 0.3 seconds the touch marker shows and the shape holds still, then the
 * marker hides and the shape turns one step. With maxRotate 3, each step adds 120 degrees over 0.7
 * seconds and ends on the next step's start angle.
 */
using UnityEngine;

public class HintAnimator : MonoBehaviour {

	public GameObject shape;
	public GameObject touch;
	private float time = 0;
	private float waitDuration = 0.3f; 

	private float duration = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		int maxRotate = ShapeFigureUtils.GetHintMaxRotate(WorldManager.GetCurrentStageConstruct());
		time += Time.deltaTime;
		if (time > (duration * maxRotate) ) {
			time -= (duration * maxRotate);
		}

		float localTime = time % duration;
		int rot = (int) (time / duration);
		
		float initAngle = rot /(float)maxRotate;

		if ( localTime < waitDuration ) {
			touch.gameObject.SetActive(true);
			shape.transform.localRotation = Quaternion.identity;
			shape.transform.Rotate(Vector3.back , 360 * initAngle, Space.World);
		} else {
			touch.gameObject.SetActive(false);
			shape.transform.localRotation = Quaternion.identity;
			shape.transform.Rotate(Vector3.back , 360 * ( initAngle + (( localTime - waitDuration) / ((duration - waitDuration) * maxRotate))), Space.World);						
		}

	}
}
