/*
 * Makes five copies of the barrier collision effect at start, parents them under this object and
 * appends them after any entries the array already holds.
 */
using System;
using UnityEngine;

public class MngEffect : MonoBehaviour {
    
    public GameObject effectCollisionBarier;
    public GameObject[] listEffectCollisionBarier;
    void Start () {
        for(int i = 0; i < 5; ++i)
        {
            GameObject obj = Instantiate(effectCollisionBarier, effectCollisionBarier.transform.position, effectCollisionBarier.transform.rotation);
            Array.Resize <GameObject> (ref listEffectCollisionBarier, listEffectCollisionBarier.Length + 1);
            listEffectCollisionBarier[listEffectCollisionBarier.Length - 1] = obj;
            obj.transform.SetParent(transform);
        }
    }
}
