/*
 * Drives the level lifecycle. Start loads the field data and builds the level; LoadLevel shifts
 * the level index and rebuilds; OnLevelFinish plays the win sequence before showing the finish
 * window. It also counts hearts and raises OnHeartUpdate on every change, and once all hearts are
 * collected the finish point wakes. ObjectJump queues a squash-and-hop effect chain on any object
 * that has an EffectProc.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    [Header("UI")]
    public UIElement m_FinishWindow;
    public UIElement m_SettingsPanel;
    public UIElement LevelPanel;
    public Text m_LevelText;
    public Text m_LevelCompleteText;

    private int heartsTotal = 0;
    private int heartsCollected = 0;

    public delegate void FieldEvent();
    public static FieldEvent OnHeartUpdate;

    const float c_finishDelay = 0.5f;

    const float c_jumpPeriod = 2f;

    private void OnEnable()
    {
        Instance = this;
    }

    private void Start()
    {
        FieldManager.LoadFieldData();
        OnLevelLoad();
    }

    public void OnLevelLoad()
    {
        // Counters are zeroed before the field is built, so counts from a previous level do not
        // carry over.
        heartsTotal = 0;
        heartsCollected = 0;

        FieldManager.Instance.BuildField();
        FieldManager.Instance.SpawnPlayer();

        ObjectJump(PlayerController.Instance.transform);

        m_FinishWindow.SetVisible(false);
        LevelPanel.SetVisible(true);

        // Stats.level is zero-based and the display adds one, so index 0 shows LEVEL 1.
        var lvl = Stats.Instance.level + 1;
        m_LevelText.text = string.Format("LEVEL {0}", lvl);
        m_LevelCompleteText.text = string.Format("LEVEL {0} COMPLETED", lvl);


        GameplayWindow.Instance.ResetSkipButton();

        Analytics.SendEvent("LEVEL_START", "day", Stats.Instance.DaysFromStart(), "level", Stats.Instance.level);
    }

    public void OnLevelFinish()
    {
        PlayerController.Instance.enabled = false;
        SoundManager.Play("win");

        Analytics.SendEvent("LEVEL_COMPL", "day", Stats.Instance.DaysFromStart(), "level", Stats.Instance.level);

        ADs.ShowInterstitialAuto();

        StartCoroutine(FinishRoutine());
    }

    IEnumerator FinishRoutine()
    {
        LevelPanel.SetVisible(false);

        Transform playerT = PlayerController.Instance.transform;
        Transform finishT = FieldManager.Instance.GetFinishTransform();

        // The first jumps start within 0.4 s. Each of the six later calls adds another jump
        // preceded by a random 0.5 to 2 s delay effect.
        ObjectJump(playerT, Random.Range(0f,0.4f));
        ObjectJump(finishT, Random.Range(0f, 0.4f));

        for (int i = 0; i < 6; i++)
        {
            ObjectJump(playerT, Random.Range(0.5f, 2f));
            ObjectJump(finishT, Random.Range(0.5f, 2f));
        }

        // The window appears after 0.5 s, no matter how long the queued jumps keep running.
        yield return new WaitForSeconds(c_finishDelay);

        m_FinishWindow.SetVisible(true);
    }

    public void OnLevelRestart()
    {
        LoadLevel(0);
    }

    public void NextLevel()
    {
        LoadLevel(1);
    }

    public void LoadLevel(int delta)
    {
        // Stops a pending FinishRoutine, so the finish window cannot pop up over the newly loaded
        // level.
        StopAllCoroutines();

        // Clamped at zero. Restart passes 0 and next passes 1, while a delta of -1 on level 0
        // stays on level 0.
        Stats.Instance.level = Mathf.Max(Stats.Instance.level + delta, 0);
        FieldManager.LoadFieldData();
        OnLevelLoad();
    }

    public void AddNewHeart()
    {
        heartsTotal++;

        OnHeartUpdate?.Invoke();
    }

    public void CollectHeart()
    {
        heartsCollected++;
        OnHeartUpdate?.Invoke();

        if (AllCollected())
        {
            FinishPointScript.Instance.WakeUp();
            ObjectJump(FieldManager.Instance.GetFinishTransform());
        }
    }

    public string GetCounterText()
    {
        return heartsCollected + " / " + heartsTotal;
    }

    public bool AllCollected()
    {
        // Uses >= instead of ==, so a level with no hearts counts as fully collected.
        return heartsCollected >= heartsTotal;
    }

    private void ObjectJump(Transform target, float delay = 0)
    {
        var proc = target.GetComponent<EffectProc>();
        // The position is captured before any effect is queued, so the final move returns the
        // object to where it started.
        var pos = target.position;

        // Objects without an EffectProc are left still.
        if (proc)
        {
            if (delay > 0)
            {
                proc.AddEffect(new Effect(delay));
            }

            // Sequence: squash to 0.9 and back, hop up one unit, drop back, short pause, then
            // squash and restore again.
            proc.AddEffect(new FxScale(1f, 0.9f, 0.15f));
            proc.AddEffect(new FxScale(0.9f, 1f, 0.15f, true));
            proc.AddEffect(new FxMoveTo(pos + Vector3.up, false, 0.15f));
            proc.AddEffect(new FxMoveTo(pos, false, 0.1f, true));
            proc.AddEffect(new Effect(0.06f));
            proc.AddEffect(new FxScale(1f, 0.9f, 0.15f));
            proc.AddEffect(new FxScale(0.9f, 1f, 0.15f, true));
        }
    }

    public void OnSettingsClick()
    {
        m_SettingsPanel.SetVisible(!m_SettingsPanel.IsVisible);
    }
    public void DisableSettings()
    {
        m_SettingsPanel.SetVisible(false);
    }
}
