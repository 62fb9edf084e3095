/*
 * Slides the object sideways once isOutCamera.checkOut is set, reversing at the follow borders
 * inset 0.25 units.
 */
using UnityEngine;

public class Enemy1 : MonoBehaviour 
{ 
    public IsOutCamera isOutCamera;

    private float speed;
    private float speedRandom;
    private float limitMin;
    private float limitMax;

    private void Start()
    {
        this.limitMin = MngPlay.mng.follow.borderL.transform.position.x + 0.25f;
        this.limitMax = MngPlay.mng.follow.borderR.transform.position.x - 0.25f;
    }

    private void OnEnable()
    {
        // Re-rolled on each enable: 0.035 times 1.3..1.8 gives 0.0455..0.063 units per physics
        // step, with a random sign.
        this.speedRandom = 0.035f * UnityEngine.Random.Range(1.3f, 1.8f);
        this.speed = (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1 : -1) * this.speedRandom;
    }

    private void FixedUpdate()
    {
        if (this.isOutCamera.checkOut)
        {
            if (base.transform.position.x > this.limitMax)
            {
                this.speed = -this.speedRandom;
            }
            else if (base.transform.position.x < this.limitMin)
            {
                this.speed = this.speedRandom;
            }

            base.transform.position = new Vector3(base.transform.position.x + this.speed, base.transform.position.y, 0);
        }
    }
}
