/*
 * Moves the object up or down each physics tick once the inherited checkOut is set.
 */
using UnityEngine;

public class Enemy2 : IsOutCamera
{
    private float speed;

    private void OnEnable()
    {
        // A 65% chance of moving down at 0.035..0.1225 units per tick, else up at 0.035..0.07.
        this.speed = (UnityEngine.Random.Range(0, 100) < 65 ? UnityEngine.Random.Range(-3.5f, -1f) : UnityEngine.Random.Range(1f, 2f)) * 0.035f;
    }

    private void FixedUpdate()
    {
        if (this.checkOut)
        {
            base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + this.speed, 0);
        }
    }
}
