/*
 * Moves the object diagonally, bouncing off the follow borders inset 0.25 units: each bounce sends
 * x back inward and reverses y. Off-screen it stays still, and below follow.limitBottom it
 * deactivates itself.
 */
using UnityEngine;

public class Enemy5 : MonoBehaviour
{
    public SpriteRenderer spr;
    public float speedX;
    public float speedY;
    private float speedRandom;

    private void Start()
    {
        // Chosen in Start, so speeds persist when the object is disabled and re-enabled:
        // 0.0175..0.0245 units per tick on each axis.
        this.speedRandom = 0.035f * UnityEngine.Random.Range(0.5f, 0.7f);
        this.speedX = (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1f : -1f) * this.speedRandom;
        this.speedY = (UnityEngine.Random.Range(-1f, 1f) > 0 ? 1f : -1f) * this.speedRandom;
    }

    private void FixedUpdate()
    {
        if (!this.spr.isVisible)
        {
            if (base.transform.position.y < MngPlay.mng.follow.limitBottom.position.y)
                base.gameObject.SetActive(false);
        }
        else
        {
            if (base.transform.position.x > MngPlay.mng.follow.borderR.position.x - 0.25f)
            {
                this.speedX = -this.speedRandom;
                this.speedY *= -1;
            }
            else if (base.transform.position.x < MngPlay.mng.follow.borderL.position.x + 0.25f)
            {
                this.speedX = this.speedRandom;
                this.speedY *= -1;
            }
            base.transform.position = new Vector3(base.transform.position.x + this.speedX, base.transform.position.y + this.speedY, 0);
        }
    }
}
