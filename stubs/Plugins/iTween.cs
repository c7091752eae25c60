// Stands in for iTween: hash-driven move, scale and rotate tweens that run over frames and then send oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // Every curve runs linearly here; the names are kept for the callers.
    public enum EaseType { linear, easeInBack, easeOutBack, easeInOutBack, easeOutElastic }
    public enum LoopType { pingPong }

    private enum Kind { Move, Scale, Rotate }

    // The tweens still running, so that Stop and a new tween can find those on an object.
    private static readonly List<iTween> running = new List<iTween>();

    private Kind kind;
    private Hashtable args;
    private float time, delay, elapsed;
    private bool pingPong, started, stopped;
    private bool local;
    private Vector3 start, end;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in On(target)) tween.End();
    }

    private static List<iTween> On(GameObject target)
    {
        running.RemoveAll(t => t == null);
        return running.FindAll(t => t.gameObject == target);
    }

    private void End()
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        // A new tween of a kind replaces the one already running on the object.
        foreach (iTween old in On(target))
        {
            if (old.kind == kind) old.End();
        }
        iTween tween = target.AddComponent<iTween>();
        running.Add(tween);
        tween.kind = kind;
        tween.args = args;
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.local = args.Contains("islocal") && (bool)args["islocal"];
        tween.pingPong = args.Contains("looptype") && args["looptype"].ToString() == LoopType.pingPong.ToString();
    }

    // Every caller rotates in local space.
    private Vector3 Current
    {
        get
        {
            if (kind == Kind.Scale) return transform.localScale;
            if (kind == Kind.Rotate) return transform.localEulerAngles;
            return local ? transform.localPosition : transform.position;
        }
        set
        {
            if (kind == Kind.Scale) transform.localScale = value;
            else if (kind == Kind.Rotate) transform.localEulerAngles = value;
            else if (local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    // The end value: the whole vector under its kind's key, or single axes under "x", "y", "z".
    private Vector3 Target(Vector3 from)
    {
        string key = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation";
        Vector3 to = args.Contains(key) ? (Vector3)args[key] : from;
        if (args.Contains("x")) to.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) to.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) to.z = Convert.ToSingle(args["z"]);
        return to;
    }

    void Update()
    {
        // A copy made by Instantiate has no arguments of its own.
        if (stopped || args == null) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started)
        {
            started = true;
            start = Current;
            end = Target(start);
        }
        float t = time > 0f ? (elapsed - delay) / time : 1f;
        if (pingPong)
        {
            t %= 2f;
            Current = Vector3.Lerp(start, end, t <= 1f ? t : 2f - t);
            return;
        }
        if (t < 1f)
        {
            Current = Vector3.Lerp(start, end, t);
            return;
        }
        Current = end;
        End();
        if (args.Contains("oncomplete"))
        {
            GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            if (receiver != null)
                receiver.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
