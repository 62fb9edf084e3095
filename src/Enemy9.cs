/*
 * Slides two barriers of its OnEnableActice sideways at different speeds once isOutCamera.checkOut
 * is set, barrier[0] slowly and barrier[1] fast. Each bounces on its own between the follow
 * borders inset 0.125 units, reversing when its own x leaves that range. Speeds and directions are
 * re-rolled each time the object is enabled.
 */
using UnityEngine;

public class Enemy9 : MonoBehaviour 
{
    public IsOutCamera isOutCamera;
    public OnEnableActice enableActice;
    private float speedSlow;
    private float speedHigh;
    private float speedSlowRandom;
    private float speedHighRandom;
    private float limitMin;
    private float limitMax;

    private void Start()
    {
        // Computed once in Start, which runs after the first OnEnable but before the first
        // FixedUpdate.
        this.limitMin = MngPlay.mng.follow.borderL.transform.position.x + 0.125f;
        this.limitMax = MngPlay.mng.follow.borderR.transform.position.x - 0.125f;
    }

    private void OnEnable()
    {
        // Slow speed is 0.035 times 0.3..0.5, 0.0105..0.0175 units per tick; fast is 0.035 times
        // 1..1.5, 0.035..0.0525.
        this.speedSlowRandom = 0.035f * UnityEngine.Random.Range(0.3f, 0.5f);
        this.speedHighRandom = 0.035f * UnityEngine.Random.Range(1f, 1.5f);
        this.speedSlow = this.speedSlowRandom * (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1 : -1);
        this.speedHigh = this.speedHighRandom * (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1 : -1);
    }

    private void FixedUpdate()
    {
        if (this.isOutCamera.checkOut)
        {
            // The checks only set direction and the move below still applies, so a barrier past a
            // limit steps back inside over the next ticks.
            if (this.enableActice.barrier[0].transform.position.x > this.limitMax)
            {
                this.speedSlow = -this.speedSlowRandom;
            }
            else if (this.enableActice.barrier[0].transform.position.x < this.limitMin)
            {
                this.speedSlow = this.speedSlowRandom;
            }

            if (this.enableActice.barrier[1].transform.position.x > this.limitMax)
            {
                this.speedHigh = -this.speedHighRandom;
            }
            else if (this.enableActice.barrier[1].transform.position.x < this.limitMin)
            {
                this.speedHigh = this.speedHighRandom;
            }

            this.enableActice.barrier[0].transform.position = new Vector3(enableActice.barrier[0].transform.position.x + this.speedSlow, enableActice.barrier[0].transform.position.y, 0);
            this.enableActice.barrier[1].transform.position = new Vector3(this.enableActice.barrier[1].transform.position.x + this.speedHigh, this.enableActice.barrier[1].transform.position.y, 0);
        }
    }
}
