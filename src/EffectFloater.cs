using UnityEngine;

public class EffectFloater : MonoBehaviour
{
  private float starTime;
  private Vector3 startPosition = Vector3.zero;
  private Vector3 moveVector = 0.0f * Vector3.right;
  private float xborder = 4f;
  private float yborder = 2f;

  private void Start()
  {
    this.startPosition = this.transform.localPosition;
    this.starTime = Time.time;
    float num = 0.5f;
    this.moveVector = new Vector3(Random.Range(-num, num), Random.Range(-num, num), 0.0f);
  }

  private void Update()
  {
    // A new random drift of up to 0.5 per axis is drawn every 2 seconds.
    if ((double) Time.time - (double) this.starTime > 2.0)
    {
      this.starTime = Time.time;
      double num = 0.5;
      this.moveVector = new Vector3(Random.Range(-(float) num, (float) num), Random.Range(-(float) num, (float) num), 0.0f);
    }
    this.transform.Translate(Time.deltaTime * this.moveVector);
    // Bounces only when the object is outside the border and still moving outward, which avoids
    // flipping back and forth. The x limit is absolute ±4, while the y limit is ±2 around the
    // start height.
    if ((double) this.transform.localPosition.x > (double) this.xborder && (double) this.moveVector.x > 0.0 || (double) this.transform.localPosition.x < -(double) this.xborder && (double) this.moveVector.x < 0.0)
      this.moveVector.x *= -1f;
    if ((double) this.transform.localPosition.y > (double) this.yborder + (double) this.startPosition.y && (double) this.moveVector.y > 0.0 || (double) this.transform.localPosition.y < -(double) this.yborder + (double) this.startPosition.y && (double) this.moveVector.y < 0.0)
      this.moveVector.y *= -1f;
  }
}
