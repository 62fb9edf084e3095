/*
 * Keeps an item upright on a rotating parent and enlarges it as it passes over the spin's centre,
 * reporting its index to spin.
 */
using UnityEngine;

public class ItemSpin : MonoBehaviour {
    public Spin spin;
    public int index;
    float scale;
    float scale2;

    void Update () {
        if (transform.localEulerAngles.z != -transform.parent.localEulerAngles.z) {
            transform.localEulerAngles = new Vector3 (0, 0, -transform.parent.localEulerAngles.z);
        }
        if (Mathf.Abs (transform.position.x - spin.transform.position.x) < 0.75f) {
            if (transform.position.y > spin.transform.position.y) {
                // Scale grows from 1 at 0.75 units away to 1.5 when centred; for example, 0.3 away
                // gives 1 + 0.45 × 2/3 = 1.3.
                scale = 1 + (0.75f - Mathf.Abs (transform.position.x - spin.transform.position.x)) * (2f / 3);
                transform.localScale = new Vector2 (scale, scale);
                spin.index = index;
            } else if (transform.localScale.x != 1) {
                transform.localScale = new Vector2 (1, 1);
            }
        } else if (transform.localScale.x != 1) {
            transform.localScale = new Vector2 (1, 1);
        }
    }
}
