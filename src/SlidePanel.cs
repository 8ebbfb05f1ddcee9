using UnityEngine;

/// <summary>
/// Moves a panel by a given offset over SLIDE_TIME seconds. The Przycisk buttons under it stay
/// blocked while it moves.
/// </summary>
public class SlidePanel : MonoBehaviour {

	public const float SLIDE_TIME = 0.3f;

	public bool slide;

	private bool buttonsOn;
	private float slideTime;
	private Vector3 startPos;
	private Vector3 endPos;

	/// <summary>
	/// The buttons stay blocked after the move; used when the panel hides.
	/// </summary>
	public void Slide(Vector3 move) {
		Slide(move, false);
	}

	/// <summary>
	/// A slide that starts while another runs moves from that one's end point, so the panel never
	/// drifts.
	/// </summary>
	public void Slide(Vector3 move, bool buttonsOn) {
		startPos = transform.localPosition;
		endPos = (slide ? endPos : startPos) + move;
		this.buttonsOn = buttonsOn;
		slideTime = 0;
		slide = true;
		BlockButtons(true);
	}

	public void BlockButtons(bool block) {
		foreach (Przycisk przycisk in GetComponentsInChildren<Przycisk>(true)) {
			przycisk.BlockButton(block);
		}
	}

	void Update() {
		if (slide) {
			slideTime += Time.deltaTime;
			float t = Mathf.Clamp01(slideTime / SLIDE_TIME);
			transform.localPosition = Vector3.Lerp(startPos, endPos, t * t * (3f - 2f * t));
			if (t >= 1f) {
				slide = false;
				if (buttonsOn) {
					BlockButtons(false);
				}
			}
		}
	}
}
