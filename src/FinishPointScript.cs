/*
 * Drives the finish marker: it stays asleep until WakeUp stops one particle effect and starts an
 * endless blink loop, and FinishAttempt ends the level only when UIManager reports everything
 * collected. Children are used by index: 0 plays the success particles, 1 is stopped on waking, 2
 * holds the animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinishPointScript : MonoBehaviour
{
    public static FinishPointScript Instance;
    public float MinBlinkDelay;
    public float MaxBlinkDelay;

    private Animator animator;

    private bool isAsleep;

    private const float c_upSpeed = 0.25f;
    private const float c_rotSpeed = 200;

    void Awake()
    {
        Instance = this;
        isAsleep = true;
    }

    public void WakeUp()
    {
        // isAsleep lets WakeUp act once, so repeat calls cannot start a second blink loop.
        if (!isAsleep) return;
        isAsleep = false;

        transform.GetChild(1).GetComponent<ParticleSystem>().Stop();

        StartCoroutine(BlinkRoutine());
    }
    private IEnumerator BlinkRoutine()
    {
        animator = transform.GetChild(2).GetComponent<Animator>();
        animator.SetTrigger("Wake Up");

        while (true)
        {
            yield return new WaitForSeconds(Random.Range(MinBlinkDelay, MaxBlinkDelay));

            animator.SetTrigger("Blink");
        }
    }

    public void FinishAttempt()
    {
        if (!UIManager.Instance.AllCollected()) return;

        Instance.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        UIManager.Instance.OnLevelFinish();
    }
    private IEnumerator RotationRoutine()
    {
        Transform playerT = PlayerController.Instance.transform;
        Transform rotator = new GameObject().transform;
        // Both objects are re-parented to a pivot midway between them, which spins at 200 degrees
        // per second until the coroutine is stopped.
        rotator.position = (transform.position + playerT.position) * 0.5f;

        transform.SetParent(rotator);
        playerT.SetParent(rotator);

        while (true)
        {
            float delta = Time.deltaTime;

            rotator.Rotate(Vector3.up * delta * c_rotSpeed);
            yield return null;
        }
    }
}
