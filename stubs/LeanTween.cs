// Stand-in for LeanTween, the tweening library: move slides an object's transform from where it
// stands to the target's position over that many seconds of game time, a step each frame, along the
// ease asked for, and ends exactly on the target. Its tweens live on a scene object, as LeanTween's do.
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack }

public class LTDescr
{
    internal Transform moving;
    internal Vector3 from, to;
    internal float start, time;
    internal LeanTweenType ease;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        var host = GameObject.Find("~LeanTween") ?? new GameObject("~LeanTween");
        var tween = new LTDescr { moving = gameObject.transform, from = gameObject.transform.position, to = to.position, start = Time.time, time = time };
        (host.GetComponent<LeanTween>() ?? host.AddComponent<LeanTween>()).tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            float t = Math.Min(1, (Time.time - tween.start) / tween.time);
            // easeOutBack passes the target a little and comes back.
            float s = 1.70158f, u = t - 1;
            float eased = tween.ease == LeanTweenType.easeOutBack ? u * u * ((s + 1) * u + s) + 1 : t;
            tween.moving.position = t < 1 ? tween.from + (tween.to - tween.from) * eased : tween.to;
            if (t >= 1) tweens.Remove(tween);
        }
    }
}
