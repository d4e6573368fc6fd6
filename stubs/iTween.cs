// Stand-in for the iTween library: MoveBy only, moving its target a share of the way each frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 by;
    float time, done;
    string oncomplete;
    GameObject oncompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.by = new Vector3(number(args, "x"), number(args, "y"), number(args, "z"));
        tween.time = number(args, "time");
        tween.oncomplete = args["oncomplete"] as string;
        // Without oncompletetarget this sends no message, whereas iTween sends oncomplete to the
        // moving object itself.
        tween.oncompleteTarget = args["oncompletetarget"] as GameObject;
    }

    static float number(Hashtable args, string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;

    void Update()
    {
        float step = Math.Min(Time.deltaTime, time - done);
        done += step;
        transform.Translate(by * (time > 0 ? step / time : 1));
        if (done < time) return;
        Destroy(this);
        if (oncomplete != null && oncompleteTarget != null) oncompleteTarget.SendMessage(oncomplete);
    }
}
