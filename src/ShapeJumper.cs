/*
 * Makes the object hop in a loop while jumping is on. iv grows by 10 per second: iv from 0 to π
 * gives a 0.5-unit arc, π to 2π a 0.25-unit rebound, and the object rests until 7π, so one cycle
 * lasts about 2.2 seconds.
 */
using UnityEngine;

public class ShapeJumper : MonoBehaviour
{
    private bool jump;
    private float iv;

    public void JumpShape() {
        jump = true;
        iv = 0.0f;
        transform.localPosition = Vector3.zero;
    }

    public void NoJumping() {
        jump = false;
        transform.localPosition = Vector3.zero;
    }

    void Update()
    {
        if(jump) {
            iv += 10 * Time.deltaTime;
            if(iv > 2 * Mathf.PI) {
                transform.localPosition = Vector3.zero;
                if(iv > 7 * Mathf.PI)
                    iv = 0.0f;
            }
            else {
                if(iv > Mathf.PI)
                    transform.localPosition = -0.25f * Mathf.Sin(iv) * Vector3.up;
                else 
                    transform.localPosition = 0.5f * Mathf.Sin(iv) * Vector3.up;
            }
        }
    }
}
