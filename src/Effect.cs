using UnityEngine;

/// <summary>
/// A step that EffectProc plays on its transform over Duration seconds; this one only waits.
/// With easeIn a step starts slow and speeds up, otherwise it starts fast and slows down.
/// </summary>
public class Effect
{
    public float Duration;
    private bool easeIn;

    public Effect(float duration, bool easeIn = false)
    {
        Duration = duration;
        this.easeIn = easeIn;
    }

    public virtual void Begin(Transform target)
    {
    }

    /// <summary>
    /// progress goes from 0 to 1 over the duration.
    /// </summary>
    public virtual void Apply(Transform target, float progress)
    {
    }

    protected float Eased(float progress)
    {
        return easeIn ? progress * progress : progress * (2f - progress);
    }
}

public class FxScale : Effect
{
    private float from;
    private float to;

    public FxScale(float from, float to, float duration, bool easeIn = false) : base(duration, easeIn)
    {
        this.from = from;
        this.to = to;
    }

    public override void Apply(Transform target, float progress)
    {
        target.localScale = Vector3.one * Mathf.Lerp(from, to, Eased(progress));
    }
}

public class FxMoveTo : Effect
{
    private Vector3 destination;
    private bool local;
    private Vector3 start;

    public FxMoveTo(Vector3 destination, bool local, float duration, bool easeIn = false) : base(duration, easeIn)
    {
        this.destination = destination;
        this.local = local;
    }

    public override void Begin(Transform target)
    {
        start = local ? target.localPosition : target.position;
    }

    public override void Apply(Transform target, float progress)
    {
        Vector3 position = Vector3.Lerp(start, destination, Eased(progress));
        if (local)
            target.localPosition = position;
        else
            target.position = position;
    }
}
