/*
 * Collects tagged pickups that enter its trigger and pulls them toward the character each physics
 * step, while it tracks the character's x.
 */
using System;
using UnityEngine;

public class Magnet : MonoBehaviour {

    public Collider2D collider;
    public Transform shield;
    public Transform[] items;
    
    void OnEnable () {
        // Each enable starts with an empty list, so pickups from an earlier use are dropped.
        items = new Transform [0];
    }

    void FixedUpdate () {
        if(items.Length > 0)
        {
            transform.position = new Vector3 (MngPlay.mng.ui.character.transform.position.x, transform.position.y, transform.position.z);
            for(int i = 0; i < items.Length; ++i)
            {
                // Items above the character close 10% of the gap per step on both axes; below it,
                // y closes 50%, so they catch up faster.
                if(items[i].position.y > MngPlay.mng.ui.character.transform.position.y)
                {
                    items [i].position = new Vector3(Mathf.Lerp(items [i].position.x, MngPlay.mng.ui.character.transform.position.x, 0.1f), Mathf.Lerp(items [i].position.y, MngPlay.mng.ui.character.transform.position.y, 0.1f), 0f);
                }else{
                    items [i].position = new Vector3(Mathf.Lerp(items [i].position.x, MngPlay.mng.ui.character.transform.position.x, 0.1f), Mathf.Lerp(items [i].position.y, MngPlay.mng.ui.character.transform.position.y, 0.5f), 0f);
                }
            }
        }
    }
    void OnTriggerEnter2D (Collider2D col) {
        if(col.tag == "Color" || col.tag == "BigCoin" || col.tag == "Bullet" || col.tag == "Magnet" || col.tag == "ShieldBig" || col.tag == "Accelerated")
        {
            Array.Resize <Transform> (ref items, items.Length + 1);
            items[items.Length - 1] = col.transform;
        }else if (col.tag == "Shield") {
            // A loose shield pickup is hidden and swapped for the shared shield object, which is
            // moved to its spot and then pulled in like the rest.
            if(col.name != "ShieldObj")
            {
                col.gameObject.SetActive(false);
                shield.position = col.transform.position;
                shield.gameObject.SetActive(true);
                Array.Resize <Transform> (ref items, items.Length + 1);
                items[items.Length - 1] = shield;
            }
        }
    }

    public void Remove (Transform tran) {
        // Drops every entry equal to tran.
        items = Array.FindAll <Transform> (items, i => i != tran);
    }
}
