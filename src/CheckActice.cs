/*
 * Keeps this sprite at posZen's height: after a 0.1 s grace timed by the empty Wait invoke, any
 * frame it is not visible moves it to posZen's y.
 */
using UnityEngine;

public class CheckActice : MonoBehaviour
{
    public Transform posZen;
    private SpriteRenderer spr;

    private void Start()
    {
        this.spr = base.GetComponent<SpriteRenderer>();
        base.Invoke("Wait", 0.1f);
    }

    private void Update()
    {
        if (!this.spr.isVisible && !base.IsInvoking("Wait"))
        {
            base.transform.position = new Vector3(base.transform.position.x, this.posZen.position.y, 0);
        }
    }

    private void Wait()
    {

    }
}
