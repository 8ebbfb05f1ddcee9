/*
 * Makes a figure's elements wait a random 1 to 20 seconds, then spin one full turn about local up
 * at 100 degrees per second, snap back to their starting rotation and wait again.
 */
using UnityEngine;

public class BlockRotate : MonoBehaviour
{
  private float delay;
  private float rotateAngle;
  private Quaternion startRotation;

  private void Start()
  {
    this.SetDelay();
    this.startRotation = this.transform.localRotation;
  }

  private void SetDelay() => this.delay = Random.Range(1f, 20f);

  private void Update()
  {
    if (this.delay > 0f)
    {
      this.delay -= Time.deltaTime;
      if (this.delay > 0f)
        return;
      // Reset once the wait ends, so each spin counts a full 360 degrees from zero.
      this.rotateAngle = 0.0f;
    }
    else
    {
      float angle = 100f * Time.deltaTime;
      this.rotateAngle += angle;
      if (this.rotateAngle >= 360f)
      {
        this.transform.localRotation = this.startRotation;
        this.SetDelay();
      }
      else
        this.transform.Rotate(Vector3.up, angle, Space.Self);
    }
  }

  public static void AddBlockRotate(ShapeFigure figure)
  {
    foreach (ShapeElement shapeElement in figure.shapeElements)
      shapeElement.gameObject.AddComponent<BlockRotate>();
  }
}
