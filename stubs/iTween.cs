// Stand-in for the iTween plug-in's MoveTo and ScaleTo: a linear tween over scaled time, frame by
// frame; not iTween's code.
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool scale;                // else a move of the world position
    Vector3 start, goal;
    float duration, elapsed;

    /// <summary>Moves the target's world position to the goal over time scaled seconds.</summary>
    public static void MoveTo(GameObject target, Vector3 position, float time) => Begin(target, false, position, time);

    /// <summary>Scales the target's localScale to the goal over time scaled seconds.</summary>
    public static void ScaleTo(GameObject target, Vector3 scale, float time) => Begin(target, true, scale, time);

    static void Begin(GameObject target, bool scale, Vector3 goal, float time)
    {
        foreach (Component c in target.components.ToArray())   // a new tween of the same kind replaces the old one
            if (c is iTween old && old.scale == scale) Engine.DestroyNow(old);
        if (time <= 0)
        {
            Apply(target.transform, scale, goal);
            return;
        }
        var tween = target.AddComponent<iTween>();
        tween.scale = scale;
        tween.start = scale ? target.transform.localScale : target.transform.position;
        tween.goal = goal;
        tween.duration = time;
    }

    static void Apply(Transform t, bool scale, Vector3 value)
    {
        if (scale) t.localScale = value;
        else t.position = value;
    }

    void Update()
    {
        if (duration <= 0) return;     // finished, waiting to be removed
        elapsed += Time.deltaTime;
        Apply(transform, scale, Vector3.Lerp(start, goal, elapsed / duration));
        if (elapsed >= duration)
        {
            duration = 0;
            Destroy(this);
        }
    }
}
