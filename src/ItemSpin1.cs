/*
 * Cancels the parent's z rotation each frame so the object stays upright.
 */
using UnityEngine;

public class ItemSpin1 : MonoBehaviour
{
    void Update()
    {
        if (transform.localEulerAngles.z != -transform.parent.localEulerAngles.z)
        {
            transform.localEulerAngles = new Vector3(0, 0, -transform.parent.localEulerAngles.z);
        }
    }
}
