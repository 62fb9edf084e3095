/*
 * Spins the object once isOutCamera.checkOut is set.
 */
using UnityEngine;

public class Enemy6 : MonoBehaviour
{
    public IsOutCamera isOutCamera;

    private float speedRandom;

    private void OnEnable()
    {
        // Re-rolled on each enable: 0.035 times 20..30 gives 0.7..1.05 degrees per physics tick,
        // either direction, from a random start angle.
        this.speedRandom = 0.035f * UnityEngine.Random.Range(20f, 30f) * (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1 : -1);
        base.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
    }

    private void FixedUpdate()
    {
        if (this.isOutCamera.checkOut)
        {
            base.transform.localEulerAngles = new Vector3(0, 0, base.transform.localEulerAngles.z + this.speedRandom);
        }
    }
}
