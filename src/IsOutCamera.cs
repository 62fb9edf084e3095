/*
 * Hides its object on leaving camera view, but only once it has been seen; the flag then resets.
 */
using UnityEngine;

public class IsOutCamera : MonoBehaviour {

    [HideInInspector]
    public bool checkOut;
    
    void OnBecameVisible() {
        checkOut = true;
    }
    
    void OnBecameInvisible() {
        if(checkOut == true)
        {
            checkOut = false;
            gameObject.SetActive(false);
        }
    }
}
