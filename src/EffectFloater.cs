/*
 * Drifts an object near its start. Every two seconds it picks a random velocity of up to 0.5 per
 * axis. It reverses an axis past local x of plus or minus 4, or y of plus or minus 2 around the
 * start.
 */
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
    float maxDrift = 0.5f;
    this.moveVector = new Vector3(Random.Range(-maxDrift, maxDrift), Random.Range(-maxDrift, maxDrift), 0.0f);
  }

  private void Update()
  {
    if ((double) Time.time - (double) this.starTime > 2.0)
    {
      this.starTime = Time.time;
      float maxDrift = 0.5f;
      this.moveVector = new Vector3(Random.Range(-maxDrift, maxDrift), Random.Range(-maxDrift, maxDrift), 0.0f);
    }
    this.transform.Translate(Time.deltaTime * this.moveVector);
    // Flipping only while heading outward stops the velocity from flipping again every frame while
    // it is still outside.
    if (this.transform.localPosition.x > this.xborder && this.moveVector.x > 0f || this.transform.localPosition.x < -this.xborder && this.moveVector.x < 0f)
      this.moveVector.x *= -1f;
    if (this.transform.localPosition.y > this.yborder + this.startPosition.y && this.moveVector.y > 0f || this.transform.localPosition.y < -this.yborder + this.startPosition.y && this.moveVector.y < 0f)
      this.moveVector.y *= -1f;
  }
}
