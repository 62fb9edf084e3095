/*
 * Spins the object at a speed and start angle chosen once in Start, only while the inherited
 * checkOut is set.
 */
using UnityEngine;

public class Enemy4 : IsOutCamera
{
    private float speed;

    private void Start()
    {
        // Integer Range(-10, 10) yields -10..9, so zero, no spin, can occur.
        this.speed = UnityEngine.Random.Range(-10, 10) * Time.deltaTime * 20;
        base.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
    }

    private void FixedUpdate()
    {
        if (this.checkOut)
        {
            base.transform.localEulerAngles = new Vector3(0, 0, base.transform.localEulerAngles.z + this.speed);
        }
    }
}
