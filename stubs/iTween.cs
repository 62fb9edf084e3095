// Small working replacement for the iTween tweening plug-in: MoveTo moves an object each frame to a position at a
// speed (units a second) or over a time, linearly, then sends oncomplete to oncompletetarget; Stop ends its tweens.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Vector3 from, to;
    float duration, elapsed;
    string oncomplete;
    GameObject target;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = (Vector3)args["position"];
        float distance = (tween.to - tween.from).magnitude;
        tween.duration = args.ContainsKey("speed") ? distance / System.Convert.ToSingle(args["speed"]) : System.Convert.ToSingle(args["time"]);
        tween.oncomplete = args["oncomplete"] as string;
        tween.target = args["oncompletetarget"] as GameObject ?? target;
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.End();
    }

    void End()
    {
        destroyed = true;
        gameObject.components.Remove(this);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        transform.position = from + (to - from) * t;
        if (t < 1) return;
        End();
        if (oncomplete != null) target.SendMessage(oncomplete);
    }
}
