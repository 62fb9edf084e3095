/*
 * Holds the scene's managers; the constructor makes each new instance the static mng.
 */
using UnityEngine;

public class MngPlay : MonoBehaviour {
    public Follow follow;
    public MngUI ui;
    public MngLogic logic;
    public MngLevel level;
    public MngPool pool;
    public MngEffect effect;
    public static MngPlay mng = new MngPlay ();
    
    MngPlay () {
        mng = this;
    }
}
