/*
 * Rotates obj[1] and obj[0] together, exactly 180 degrees apart, once the inherited checkOut is
 * set.
 */
using UnityEngine;

public class Enemy8 : IsOutCamera
{
    public OnEnableActice enableActice;
    public GameObject[] obj;
    private float speed;

    private void OnEnable()
    {
        // 0.035 times 35..50 gives 1.225..1.75 degrees per tick, random sign, re-rolled on each
        // enable.
        this.speed = 0.035f * UnityEngine.Random.Range(35f, 50f) * (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1 : -1);
        Vector3 angle = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
        this.obj[1].transform.localEulerAngles = angle;
        this.obj[0].transform.localEulerAngles = new Vector3(0, 0, angle.z + 180);
    }

    private void Start()
    {

    }

    private void FixedUpdate()
    {
        if (this.checkOut)
        {
            // obj[1] drives and obj[0] is rewritten from it each tick, so the two never drift
            // apart.
            float z = this.obj[1].transform.localEulerAngles.z + this.speed;
            this.obj[1].transform.localEulerAngles = new Vector3(0, 0, z);
            this.obj[0].transform.localEulerAngles = new Vector3(0, 0, z + 180);
        }
    }
}
