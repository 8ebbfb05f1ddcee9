/*
 * Spins the object about its local z axis at 40 degrees per second; rotateAngle starts at a random
 * value and accumulates the same steps.
 */
using UnityEngine;

public class SimpleRotator : MonoBehaviour
{
    private float delay;
    private float rotateAngle;

    void Start()
    {
        SetDelay();
    }

    void SetDelay()
    {
        rotateAngle = Random.Range(1f, 360f);
    }

    // Update is called once per frame
    void Update () {
        float angle = 40 * Time.deltaTime;
        rotateAngle += angle;
        transform.Rotate(Vector3.forward, angle, Space.Self);
    }
}
