/*
 * Slides along x at one unit per second, reversing when local x passes plus or minus 4 while
 * moving outward.
 */
using UnityEngine;

public class EffectMoveHorizontal : MonoBehaviour
{
  private Vector3 moveVector = 1f * Vector3.right;
  private float xborder = 4f;

  private void Start()
  {
  }

  private void Update()
  {
    this.transform.Translate(Time.deltaTime * this.moveVector);
    if (this.transform.localPosition.x <= this.xborder || this.moveVector.x <= 0f)
    {
      if (this.transform.localPosition.x >= -this.xborder || this.moveVector.x >= 0f)
        return;
    }
    this.moveVector.x *= -1f;
  }
}
