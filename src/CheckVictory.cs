/*
 * When this renderer leaves every camera while the character is active, calls Victory once, using
 * follow.check as guard.
 */
using UnityEngine;

public class CheckVictory : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        if (MngPlay.mng.ui.character.gameObject.activeInHierarchy)
        {
            if (MngPlay.mng.follow.check)
            {
                MngPlay.mng.follow.check = false;
                MngPlay.mng.ui.Victory();
            }
        }
    }
}
