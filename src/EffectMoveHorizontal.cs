using UnityEngine;

public class EffectMoveHorizontal : MonoBehaviour
{
  private Vector3 moveVector = 1f * Vector3.right;
  private float xborder = 4f;

  private void Start()
  {
  }

  /// <summary>
  /// Moves at 1 unit per second and reverses only after passing ±4 while still heading outward.
  /// </summary>
  private void Update()
  {
    this.transform.Translate(Time.deltaTime * this.moveVector);
    if ((double) this.transform.localPosition.x <= (double) this.xborder || (double) this.moveVector.x <= 0.0)
    {
      if ((double) this.transform.localPosition.x >= -(double) this.xborder || (double) this.moveVector.x >= 0.0)
        return;
    }
    this.moveVector.x *= -1f;
  }
}
