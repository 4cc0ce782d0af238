// Stand-in for iTween, an outside animation script that no package registry serves: a small
// working replacement written from the game's calls. A tween is a component on the object
// it moves or scales; the transform really reaches the target over the given time.
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Scale, Punch }

    Kind kind;
    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;

    static void Launch(GameObject target, Kind kind, Vector3 to, float time)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind)
                Destroy(old);
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.from = kind == Kind.Move ? target.transform.position : target.transform.localScale;
        t.to = to;
        t.duration = time;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.Move, position, time); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, scale, time); }
    public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Punch, amount, time); }

    // The Update forms take one frame's step towards the target.
    public static void MoveUpdate(GameObject target, Vector3 position, float time)
    {
        target.transform.position = Vector3.Lerp(target.transform.position, position, Time.deltaTime / time);
    }

    public static void ScaleUpdate(GameObject target, Vector3 scale, float time)
    {
        target.transform.localScale = Vector3.Lerp(target.transform.localScale, scale, Time.deltaTime / time);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
            Destroy(t);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float p = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        if (kind == Kind.Move)
            transform.position = Vector3.Lerp(from, to, p);
        else if (kind == Kind.Scale)
            transform.localScale = Vector3.Lerp(from, to, p);
        else
            transform.localScale = from + Vector3.Scale(from, to) * (Mathf.Sin(p * Mathf.PI * 4f) * (1f - p));
        if (p >= 1f)
            Destroy(this);
    }
}
