/*
 * Enables and plays the assigned Animation when a 2D collider tagged "Player" enters this object's
 * trigger.
 */
using UnityEngine;

public class PlayAnimDestination : MonoBehaviour {

    public  Animation anim;
  
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {         
            anim.enabled = true;
            anim.Play();
        }
    }
}
