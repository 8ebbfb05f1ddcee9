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

  /// <summary>
  /// Each idle pause lasts a random 1 to 20 seconds.
  /// </summary>
  private void SetDelay() => this.delay = Random.Range(1f, 20f);

  private void Update()
  {
    if ((double) this.delay > 0.0)
    {
      this.delay -= Time.deltaTime;
      if ((double) this.delay > 0.0)
        return;
      this.rotateAngle = 0.0f;
    }
    else
    {
      // Spins at 100 degrees per second. After a full turn the rotation resets to its start and a
      // new delay is drawn.
      float num = 100f * Time.deltaTime;
      this.rotateAngle += num;
      if ((double) this.rotateAngle >= 360.0)
      {
        this.transform.localRotation = this.startRotation;
        this.SetDelay();
      }
      else
        this.transform.Rotate(Vector3.up, num, Space.Self);
    }
  }

  public static void AddBlockRotate(ShapeFigure figure)
  {
    foreach (ShapeElement shapeElement in figure.shapeElements)
      shapeElement.gameObject.AddComponent<BlockRotate>();
  }
}
