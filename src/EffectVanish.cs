/*
 * Fades every child sprite, inactive ones included, from opaque to clear over one second. It then
 * disables itself and deactivates the object without destroying it.
 */
using UnityEngine;
public class EffectVanish : MonoBehaviour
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
    // Half a second in, progress is 0.5, so alpha is 0.5.
    float progress = (Time.time - this.startTime) / EffectVanish.TIME_DURATION;
    if (progress <= 1f)
    {
      foreach (tk2dBaseSprite baseSprite in this.baseSprites)
        baseSprite.color = new Color(1f, 1f, 1f, 1f - progress);
    }
    else
    {
      progress = 1f;
      this.enabled = false;
      this.gameObject.SetActive(false);
    }
  }
}
