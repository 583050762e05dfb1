// Stand-in for iTween: only ScaleTo, which scales a GameObject frame by frame and then sends the
// oncomplete message, and Hash, which builds its arguments.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;
    string oncomplete;
    GameObject oncompletetarget;

    /// <summary>A Hashtable of key, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>Scales target from where it is to (x, y) over time seconds.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), tween.from.z);
        tween.duration = Convert.ToSingle(args["time"]);
        tween.oncomplete = (string)args["oncomplete"];
        tween.oncompletetarget = (GameObject)args["oncompletetarget"];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = Math.Min(1, elapsed / duration);
        transform.localScale = new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, to.z);
        if (k >= 1)
        {
            gameObject.components.Remove(this);
            oncompletetarget.SendMessage(oncomplete);
        }
    }
}
