/*
 * Shows a gem either at full size or with a pop-in. The pop-in scales it by 1.1 times the sine of
 * a value rising by four per second, peaking at 1.1 and settling near 1.05 after about half a
 * second.
 */
using UnityEngine;

public class GemPulsator : MonoBehaviour {

	public bool pulse;
	private float pulseIv;
	
	public void PulseIfHidden(){
		if( !gameObject.activeSelf ){
			ShowPulse(); 
		}
	}

	public void ShowPulse(){
		transform.localScale = 0.01f * Vector3.one;
		gameObject.SetActive(true);
		pulseIv = 0;
		pulse=true;
	}

	public void ShowPlain(){
		transform.localScale = Vector3.one;
		gameObject.SetActive(true);
		pulse = false;
	}

	public void HideGem(){
		gameObject.SetActive(false);
	}
	
	void Update(){
		if (pulse) {
			pulseIv += 4 * Time.deltaTime;
			if (pulseIv > 1.8849558f ){
				pulseIv = 1.8849558f;
				pulse = false;
			}
			transform.localScale = Mathf.Sin (pulseIv) * 1.1f * Vector3.one;
		}
	}
}
