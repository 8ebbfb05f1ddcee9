using UnityEngine;

public class SpeedButton : MonoBehaviour
{
  public GameObject fastMode;
  public GameObject slowMode;
  public GameObject tri1;
  public GameObject tri2;

  private void Start()
  {
  }

  /// <summary>
  /// Slides the two triangles at 7 units per second. In fast mode they move apart to x = -1 and x =
  /// 1, and in slow mode they move together to x = 0.
  /// </summary>
  private void Update()
  {
    if (this.fastMode.gameObject.activeInHierarchy)
    {
      if ((double) this.tri1.transform.localPosition.x != -1.0)
      {
        // The sign of the remaining distance sets the direction. When it flips, the triangle has
        // overshot and is snapped onto the target.
        float num = Mathf.Sign(this.tri1.transform.localPosition.x - -1f);
        this.tri1.transform.Translate(7f * num * Time.deltaTime * Vector3.left, Space.Self);
        if ((double) Mathf.Sign(this.tri1.transform.localPosition.x - -1f) != (double) num)
        {
          Vector3 localPosition = this.tri1.transform.localPosition;
          localPosition.x = -1f;
          this.tri1.transform.localPosition = localPosition;
        }
      }
      if ((double) this.tri2.transform.localPosition.x != 1.0)
      {
        float num = Mathf.Sign(this.tri2.transform.localPosition.x - 1f);
        this.tri2.transform.Translate(7f * num * Time.deltaTime * Vector3.left, Space.Self);
        if ((double) Mathf.Sign(this.tri2.transform.localPosition.x - 1f) != (double) num)
        {
          Vector3 localPosition = this.tri2.transform.localPosition;
          localPosition.x = 1f;
          this.tri2.transform.localPosition = localPosition;
        }
      }
    }
    else
    {
      if (!this.slowMode.gameObject.activeInHierarchy)
        return;
      if ((double) this.tri1.transform.localPosition.x != 0.0)
      {
        float num = Mathf.Sign(this.tri1.transform.localPosition.x);
        this.tri1.transform.Translate(7f * num * Time.deltaTime * Vector3.left, Space.Self);
        if ((double) Mathf.Sign(this.tri1.transform.localPosition.x) != (double) num)
        {
          Vector3 localPosition = this.tri1.transform.localPosition;
          localPosition.x = 0.0f;
          this.tri1.transform.localPosition = localPosition;
        }
      }
      if ((double) this.tri2.transform.localPosition.x == 0.0)
        return;
      float num1 = Mathf.Sign(this.tri2.transform.localPosition.x);
      this.tri2.transform.Translate(7f * num1 * Time.deltaTime * Vector3.left, Space.Self);
      if ((double) Mathf.Sign(this.tri2.transform.localPosition.x) == (double) num1)
        return;
      Vector3 localPosition1 = this.tri2.transform.localPosition;
      localPosition1.x = 0.0f;
      this.tri2.transform.localPosition = localPosition1;
    }
  }
}
