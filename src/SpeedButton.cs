/*
 * Animates two triangle markers by mode. With fastMode active in the hierarchy, they slide apart
 * to local x -1 and 1. Otherwise, with slowMode active, they slide together to 0. Fast mode is
 * checked first, so it wins when both are active. Movement is 7 units per second, snapping onto
 * the target when a step overshoots. With neither active, nothing moves.
 */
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

  private void Update()
  {
    if (this.fastMode.gameObject.activeInHierarchy)
    {
      if (this.tri1.transform.localPosition.x != -1f)
      {
        // direction is the sign of the distance to the target. Moving left by that sign heads
        // toward it: tri1 at 0 gives sign(0 - -1) = 1 and moves left toward -1. A sign change
        // after the step means it passed the target.
        float direction = Mathf.Sign(this.tri1.transform.localPosition.x - -1f);
        this.tri1.transform.Translate(7f * direction * Time.deltaTime * Vector3.left, Space.Self);
        if (Mathf.Sign(this.tri1.transform.localPosition.x - -1f) != direction)
        {
          Vector3 localPosition = this.tri1.transform.localPosition;
          localPosition.x = -1f;
          this.tri1.transform.localPosition = localPosition;
        }
      }
      if (this.tri2.transform.localPosition.x != 1f)
      {
        // tri2 at 0 gives sign(0 - 1) = -1, so it moves right toward 1.
        float direction = Mathf.Sign(this.tri2.transform.localPosition.x - 1f);
        this.tri2.transform.Translate(7f * direction * Time.deltaTime * Vector3.left, Space.Self);
        if (Mathf.Sign(this.tri2.transform.localPosition.x - 1f) != direction)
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
      // In slow mode the target is 0, so the sign of x alone gives the direction back toward the
      // centre.
      if (this.tri1.transform.localPosition.x != 0f)
      {
        float direction = Mathf.Sign(this.tri1.transform.localPosition.x);
        this.tri1.transform.Translate(7f * direction * Time.deltaTime * Vector3.left, Space.Self);
        if (Mathf.Sign(this.tri1.transform.localPosition.x) != direction)
        {
          Vector3 localPosition = this.tri1.transform.localPosition;
          localPosition.x = 0.0f;
          this.tri1.transform.localPosition = localPosition;
        }
      }
      if (this.tri2.transform.localPosition.x == 0f)
        return;
      float tri2Direction = Mathf.Sign(this.tri2.transform.localPosition.x);
      this.tri2.transform.Translate(7f * tri2Direction * Time.deltaTime * Vector3.left, Space.Self);
      if (Mathf.Sign(this.tri2.transform.localPosition.x) == tri2Direction)
        return;
      Vector3 tri2Position = this.tri2.transform.localPosition;
      tri2Position.x = 0.0f;
      this.tri2.transform.localPosition = tri2Position;
    }
  }
}
