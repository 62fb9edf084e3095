/*
 * Spins each obj entry at its own rate once the inherited checkOut is set.
 */
using UnityEngine;

public class Enemy7 : IsOutCamera 
{
    public OnEnableActice enableActice;
    public GameObject[] obj;
    private float[] speed;

    private void Awake()
    {
        // The length comes from enableActice.barrier and the loops index obj with it, so obj needs
        // at least that many entries.
        this.speed = new float[enableActice.barrier.Length];
    }

    private void OnEnable()
    {
        for (int i = 0; i < this.speed.Length; i++)
        {
            // The rate scales with index: i = 1 gives 0.035 times 15..25 times 2, 1.05..1.75
            // degrees per tick.
            this.speed[i] = 0.035f * UnityEngine.Random.Range(15f, 25f) * (i + 1) * (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1 : -1);
            this.obj[i].transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
        }
    }

    private void FixedUpdate()
    {
        if (this.checkOut)
        {
            for (int i = 0; i < this.speed.Length; i++)
            {
                this.obj[i].transform.localEulerAngles = new Vector3(0, 0, this.obj[i].transform.localEulerAngles.z + this.speed[i]);
            }
        }
    }
}
