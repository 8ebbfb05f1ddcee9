/*
 * Spins about world up at 550 degrees per second while every child sprite fades from opaque to
 * clear over one second, then deactivates and destroys the object.
 */
using UnityEngine;
public class EffectRotateVanish : MonoBehaviour
{
  private float startTime;
  private tk2dBaseSprite[] baseSprites;
  private static float TIME_DURATION = 1f;

  private void Start()
  {
    this.startTime = Time.time;
    this.baseSprites = this.GetComponentsInChildren<tk2dBaseSprite>(true);
  }

  private void Update()
  {
    float progress = (Time.time - this.startTime) / EffectRotateVanish.TIME_DURATION;
    if (progress <= 1f)
    {
      foreach (tk2dBaseSprite baseSprite in this.baseSprites)
        baseSprite.color = new Color(1f, 1f, 1f, 1f - progress);
      this.transform.Rotate(Vector3.up, 550f * Time.deltaTime, Space.World);
    }
    else
    {
      progress = 1f;
      this.enabled = false;
      this.gameObject.SetActive(false);
      Object.Destroy(this.gameObject);
    }
  }
}
