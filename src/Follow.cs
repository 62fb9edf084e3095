/*
 * Moves its object upward with iTween at a constant rate once the character's checkBegin flag
 * turns true, polling every 0.02 s in WaitBegin. In level mode the tween ends at the y of the last
 * destination entry, and EndLevel sets check. After that, Update lifts the character 8 units per
 * second. In infinite or tutorial mode the tween climbs 1000 units per leg, and EndInfinite chains
 * another leg with no end. The boost methods stop the running tween and restart it toward the same
 * goal at a new speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Follow : MonoBehaviour {

    public Transform borderL,borderR;
    public Transform target;
    public Transform limitBottom;
    /// <summary>
    /// Units per second for the tweens. The boost methods take their own speed argument, so this
    /// field is the rate that EndBoostLevel and EndBoostInfinite fall back to. At 8, one 1000-unit
    /// infinite leg lasts 125 s.
    /// </summary>
    public float speed;
    float distanceOld;
    [HideInInspector]
    public bool check;

    void Start () {
        distanceOld = Mathf.Abs(target.position.y - this.transform.position.y);
        // Pins limitBottom to the world point under the screen's bottom-left corner.
        limitBottom.position = Camera.main.ScreenToWorldPoint(Vector2.zero);
        StartCoroutine (WaitBegin ());
    }
    /// <summary>
    /// Runs the same wait-then-tween sequence as Start.
    /// </summary>
    public void Continue () {
        StartCoroutine (WaitBegin ());
    }
    IEnumerator WaitBegin () {
        while (MngPlay.mng.ui.character.checkBegin == false) {
            yield return new WaitForSeconds (0.02f);
        }
        if (MngLevel.infinite == false && MngLevel.isTutorial == false) {
            iTween.MoveTo (gameObject, iTween.Hash (
                "position", new Vector3 (transform.position.x, MngPlay.mng.level.info.destination [MngPlay.mng.level.info.destination.Length - 1].position.y, -10),
                "speed", speed,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "EndLevel",
                "oncompletetarget", this.gameObject
            ));
        } else {
            iTween.MoveTo (gameObject, iTween.Hash (
                "position", new Vector3 (transform.position.x, transform.position.y + 1000f, -10),
                "speed", speed,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "EndInfinite",
                "oncompletetarget", this.gameObject
            ));
        }
    }
    public void BoostLevel (float speed) {
        // The parameter shadows the speed field, so the field is left untouched and a later
        // EndBoost call restores the old rate.
        iTween.Stop (this.gameObject);
        iTween.MoveTo (gameObject, iTween.Hash (
            "position", new Vector3 (transform.position.x, MngPlay.mng.level.info.destination [MngPlay.mng.level.info.destination.Length - 1].position.y, -10),
            "speed", speed,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "EndLevel",
            "oncompletetarget", this.gameObject
        ));
    }
    public void BoostInfinite (float speed) {
        iTween.Stop (this.gameObject);
        iTween.MoveTo (gameObject, iTween.Hash (
            "position", new Vector3 (transform.position.x, transform.position.y + 1000f, -10),
            "speed", speed,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "EndInfinite",
            "oncompletetarget", this.gameObject
        ));
    }
    public void EndBoostLevel () {
        iTween.Stop (this.gameObject);
        iTween.MoveTo (gameObject, iTween.Hash (
            "position", new Vector3 (transform.position.x, MngPlay.mng.level.info.destination [MngPlay.mng.level.info.destination.Length - 1].position.y, -10),
            "speed", speed,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "EndLevel",
            "oncompletetarget", this.gameObject
        ));
    }
    public void EndBoostInfinite () {
        iTween.Stop (this.gameObject);
        iTween.MoveTo (gameObject, iTween.Hash (
            "position", new Vector3 (transform.position.x, transform.position.y + 1000f, -10),
            "speed", speed,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "EndInfinite",
            "oncompletetarget", this.gameObject
        ));
    }
    void EndLevel () {
        // Set only when the level tween reaches its goal; from then on Update moves the character
        // every frame.
        check = true;
    }
    void EndInfinite () {
        iTween.MoveTo (gameObject, iTween.Hash (
            "position", new Vector3 (transform.position.x, transform.position.y + 1000f, -10),
            "speed", speed,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "EndInfinite",
            "oncompletetarget", this.gameObject
        ));
    }
    void Update () {
        if (check == true) {
            MngPlay.mng.ui.character.transform.position = new Vector3(MngPlay.mng.ui.character.transform.position.x, MngPlay.mng.ui.character.transform.position.y + Time.deltaTime * 8, 0f);
        }
    }
}
