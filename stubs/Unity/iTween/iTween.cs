// Stand-in for the iTween tweening library: a tween jumps to its end values on its next frame and sends its onupdate/oncomplete messages.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// iTween: each tween is a component on its target; on the target's next frame it sets the end values,
/// sends onupdate (with the end value) and oncomplete (with oncompleteparams) through SendMessage and goes away.
/// Keys of the argument tables are read case-insensitively.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// The easing curves (a tween jumps to its end, so none changes the end values).
    /// </summary>
    public enum EaseType
    {
        easeInOutSine,
        easeOutQuint,
        easeInExpo,
        easeOutExpo,
        easeOutCubic,
        linear,
    }

    /// <summary>
    /// Values used when an argument table leaves them out.
    /// </summary>
    public static class Defaults
    {
        /// <summary>
        /// The GUI depth of the camera fade.
        /// </summary>
        public static int cameraFadeDepth = 999999;
    }

    private static readonly List<iTween> tweens = new List<iTween>();

    private static GameObject cameraFade;

    private string type;

    private string tweenName;

    private Hashtable args;

    /// <summary>
    /// Builds an argument table from alternating keys and values.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }

        for (int i = 0; i < args.Length - 1; i += 2)
        {
            hashTable.Add(args[i], args[i + 1]);
        }

        return hashTable;
    }

    /// <summary>
    /// Moves the object to "position" (a Vector3 or Transform), the last point of "path", or "x"/"y"/"z"; "islocal" moves it locally.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move");
    }

    /// <summary>
    /// Moves the object to the world position over the time.
    /// </summary>
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, Hash("position", position, "time", time), "move");
    }

    /// <summary>
    /// Rotates the object to "rotation" (Euler angles or a Transform) or "x"/"y"/"z"; "islocal" rotates it locally.
    /// </summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "rotate");
    }

    /// <summary>
    /// Scales the object to "scale" (a Vector3 or Transform) or "x"/"y"/"z".
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale");
    }

    /// <summary>
    /// Tweens a value from "from" to "to": "onupdate" receives the end value.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "value");
    }

    /// <summary>
    /// Tints the renderers of the object and its children with the colour.
    /// </summary>
    public static void ColorTo(GameObject target, Color color, float time)
    {
        Launch(target, Hash("color", color, "time", time), "color");
    }

    /// <summary>
    /// Shakes the object; it ends where it started.
    /// </summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, "shake");
    }

    /// <summary>
    /// The point at the fraction (0..1) of a Catmull-Rom curve through the path's points.
    /// </summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path == null || path.Length == 0)
        {
            return Vector3.zero;
        }

        if (path.Length == 1)
        {
            return path[0];
        }

        Vector3[] pts = new Vector3[path.Length + 2];
        Array.Copy(path, 0, pts, 1, path.Length);
        int last = pts.Length - 1;
        pts[0] = pts[1] + (pts[1] - pts[2]);
        pts[last] = pts[last - 1] + (pts[last - 1] - pts[last - 2]);
        if (pts[1] == pts[last - 1])
        {
            pts[0] = pts[last - 2];
            pts[last] = pts[2];
        }

        int numSections = pts.Length - 3;
        float t = Mathf.Clamp01(percent);
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        Vector3 cubic = (b * 3f - a - c * 3f + d) * (u * u * u);
        Vector3 square = (a * 2f - b * 5f + c * 4f - d) * (u * u);
        Vector3 linear = (c - a) * u;
        return (cubic + square + linear + b * 2f) * 0.5f;
    }

    /// <summary>
    /// Stops every tween of that name.
    /// </summary>
    public static void StopByName(string name)
    {
        foreach (iTween tween in tweens.ToArray())
        {
            if (tween.tweenName == name)
            {
                tween.Stop();
            }
        }
    }

    /// <summary>
    /// Stops the object's tweens of that name.
    /// </summary>
    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in tweens.ToArray())
        {
            if (tween.tweenName == name && tween.gameObject == target)
            {
                tween.Stop();
            }
        }
    }

    /// <summary>
    /// Stops every running tween.
    /// </summary>
    public static void ResetAllTweens()
    {
        foreach (iTween tween in tweens.ToArray())
        {
            tween.Stop();
        }

        tweens.Clear();
    }

    /// <summary>
    /// Adds the full-screen fade object (once) and returns it.
    /// </summary>
    public static GameObject CameraFadeAdd()
    {
        return CameraFadeAdd(null, Defaults.cameraFadeDepth);
    }

    /// <summary>
    /// Adds the full-screen fade object with the texture at the depth (once) and returns it.
    /// </summary>
    public static GameObject CameraFadeAdd(Texture2D texture, int depth)
    {
        if (cameraFade == null)
        {
            cameraFade = new GameObject("iTween Camera Fade");
            cameraFade.transform.position = new Vector3(0.5f, 0.5f, depth);
        }

        return cameraFade;
    }

    /// <summary>
    /// Fades the camera-fade object to the amount (0..1) over the time.
    /// </summary>
    public static void CameraFadeTo(float amount, float time)
    {
        CameraFadeTo(Hash("amount", amount, "time", time));
    }

    /// <summary>
    /// Fades the camera-fade object to "amount" (0..1); does nothing without one.
    /// </summary>
    public static void CameraFadeTo(Hashtable args)
    {
        if (cameraFade != null)
        {
            Launch(cameraFade, args, "camerafade");
        }
    }

    /// <summary>
    /// Removes the camera-fade object.
    /// </summary>
    public static void CameraFadeDestroy()
    {
        if (cameraFade != null)
        {
            Destroy(cameraFade);
            cameraFade = null;
        }
    }

    private static void Launch(GameObject target, Hashtable args, string type)
    {
        if (target == null)
        {
            return;
        }

        Hashtable cleanArgs = new Hashtable();
        if (args != null)
        {
            foreach (DictionaryEntry entry in args)
            {
                cleanArgs[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = cleanArgs;
        tween.tweenName = cleanArgs.Contains("name") ? cleanArgs["name"] as string : null;
        tweens.Add(tween);
    }

    private void Update()
    {
        if (this.args == null)
        {
            return;
        }

        Hashtable finished = this.args;
        GameObject self = this.gameObject;
        this.args = null;
        tweens.Remove(this);
        this.ApplyEndValues(finished);
        Destroy(this);

        object updateValue = this.type == "value" ? finished["to"] : finished["onupdateparams"];
        SendTo(self, finished, "onupdate", "onupdatetarget", updateValue);
        SendTo(self, finished, "oncomplete", "oncompletetarget", finished["oncompleteparams"]);
    }

    private void Stop()
    {
        this.args = null;
        tweens.Remove(this);
        Destroy(this);
    }

    private void ApplyEndValues(Hashtable a)
    {
        Transform t = this.transform;
        bool isLocal = a.Contains("islocal") && (bool)a["islocal"];
        switch (this.type)
        {
            case "move":
                Vector3 position = isLocal ? t.localPosition : t.position;
                if (a.Contains("position"))
                {
                    Transform to = a["position"] as Transform;
                    position = to != null ? to.position : (Vector3)a["position"];
                }
                else if (a.Contains("path"))
                {
                    Vector3[] path = PathPoints(a["path"]);
                    if (path.Length > 0)
                    {
                        position = path[path.Length - 1];
                    }
                }

                position = WithAxes(position, a);
                if (isLocal)
                {
                    t.localPosition = position;
                }
                else
                {
                    t.position = position;
                }

                break;

            case "rotate":
                Vector3 angles = isLocal ? t.localRotation.eulerAngles : t.rotation.eulerAngles;
                if (a.Contains("rotation"))
                {
                    Transform to = a["rotation"] as Transform;
                    angles = to != null ? to.rotation.eulerAngles : (Vector3)a["rotation"];
                }

                angles = WithAxes(angles, a);
                if (isLocal)
                {
                    t.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
                }
                else
                {
                    t.rotation = Quaternion.Euler(angles.x, angles.y, angles.z);
                }

                break;

            case "scale":
                Vector3 scale = t.localScale;
                if (a.Contains("scale"))
                {
                    Transform to = a["scale"] as Transform;
                    scale = to != null ? to.localScale : (Vector3)a["scale"];
                }

                t.localScale = WithAxes(scale, a);
                break;

            case "color":
                if (a.Contains("color"))
                {
                    Color color = (Color)a["color"];
                    foreach (Renderer renderer in this.GetComponentsInChildren<Renderer>())
                    {
                        renderer.material.color = color;
                    }
                }

                break;
        }
    }

    private static void SendTo(GameObject self, Hashtable a, string methodKey, string targetKey, object value)
    {
        string method = a[methodKey] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }

        GameObject receiver = a[targetKey] as GameObject;
        if (receiver == null)
        {
            receiver = self;
        }

        receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    private static Vector3[] PathPoints(object path)
    {
        Vector3[] points = path as Vector3[];
        if (points != null)
        {
            return points;
        }

        Transform[] transforms = path as Transform[];
        if (transforms == null)
        {
            return new Vector3[0];
        }

        points = new Vector3[transforms.Length];
        for (int i = 0; i < transforms.Length; i++)
        {
            points[i] = transforms[i].position;
        }

        return points;
    }

    private static Vector3 WithAxes(Vector3 v, Hashtable a)
    {
        if (a.Contains("x"))
        {
            v.x = Convert.ToSingle(a["x"]);
        }

        if (a.Contains("y"))
        {
            v.y = Convert.ToSingle(a["y"]);
        }

        if (a.Contains("z"))
        {
            v.z = Convert.ToSingle(a["z"]);
        }

        return v;
    }
}
