/*
 * Each Update advances only the front effect of the queue, calling Begin on its first frame and
 * Apply with progress clamped to 1. Once the duration has passed, the effect is dequeued, leftover
 * time is dropped, and the next effect starts the following frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays its queued effects on its transform one after another.
/// </summary>
public class EffectProc : MonoBehaviour
{
    private Queue<Effect> effects = new Queue<Effect>();
    private float elapsed;

    public void AddEffect(Effect effect)
    {
        effects.Enqueue(effect);
    }

    private void Update()
    {
        if (effects.Count == 0) return;

        Effect effect = effects.Peek();
        if (elapsed == 0f)
            effect.Begin(transform);

        elapsed += Time.deltaTime;
        effect.Apply(transform, Mathf.Min(elapsed / effect.Duration, 1f));

        if (elapsed >= effect.Duration)
        {
            effects.Dequeue();
            elapsed = 0f;
        }
    }
}
