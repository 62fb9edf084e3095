/*
 * Spins the object and, independently, each barrier of its OnEnableActice once
 * isOutCamera.checkOut is set; speeds and start angle are re-rolled on every enable.
 */
using UnityEngine;

public class Enemy3 : MonoBehaviour
{
    public IsOutCamera isOutCamera;
    public OnEnableActice enableActice;
    private float speed;
    private float[] speedRotation;

    private void Awake()
    {
        // Sized in Awake from the barrier list, so that list must be filled when the object wakes.
        this.speedRotation = new float[enableActice.barrier.Length];
    }

    private void OnEnable()
    {
        // Integer Range(5, 10) yields 5..9, times 0.525 gives 2.625..4.725 degrees per physics
        // tick, with a random sign.
        this.speed = (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1 : -1) * UnityEngine.Random.Range(5, 10) * 0.035f * 15;
        for (int i = 0; i < this.speedRotation.Length; i++)
        {
            this.speedRotation[i] = (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1 : -1) * UnityEngine.Random.Range(5, 10) * 0.035f * 15;
        }
        base.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
    }

    private void Start()
    {

    }

    private void FixedUpdate()
    {
        if (this.isOutCamera.checkOut)
        {
            base.transform.localEulerAngles = new Vector3(0, 0, base.transform.localEulerAngles.z + this.speed);
            for (int i = 0; i < this.speedRotation.Length; i++)
            {
                this.enableActice.barrier[i].transform.localEulerAngles = new Vector3(0, 0, this.enableActice.barrier[i].transform.localEulerAngles.z + this.speedRotation[i]);
            }
        }
    }
}
