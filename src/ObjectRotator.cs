/*
 * Spins the object about its local z at 100 degrees per second.
 */
using UnityEngine;
public class ObjectRotator : MonoBehaviour
{
  private void Update() => this.transform.Rotate(Vector3.forward, Time.deltaTime * 100f, Space.Self);
}
