/*
 * Gameplay overlay. While enabled, it registers itself as the shared instance, hooks its hearts
 * counter to UIManager's heart event, and shows the editor panel only when running in the editor.
 * Its button handlers forward to UIManager, the scene loader or the rewarded-video flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayWindow : UIElement
{
    public static GameplayWindow Instance;

    public UIElement m_EditorPanel;

    public UIElement m_SkipButton;
    public Text m_CounterText;

    private void OnEnable()
    {
        Instance = this;
        // Paired with the unsubscribe in OnDisable, so a disabled window is not left attached to
        // the static event.
        UIManager.OnHeartUpdate += UpdateHeartsCounter;
        m_EditorPanel.SetVisible(Application.isEditor);
    }

    private void OnDisable()
    {
        UIManager.OnHeartUpdate -= UpdateHeartsCounter;
    }


    public void ResetSkipButton()
    {
    }

	public void RestartLevel()
    {
        UIManager.Instance.OnLevelRestart();
    }

    public void LoadEditorScene()
    {
        SceneLoader.LoadScene(0);
    }

    public void LoadLevel(int delta)
    {
        UIManager.Instance.LoadLevel(delta);
    }

    public void SkipLevel()
    {
        // The skip only happens inside the callback, after the rewarded video reports back; the
        // analytics events are sent before the next level loads.
        ADs.ShowRewardedVideo(obj =>
        {
            Analytics.SendEvent("LEVEL_SKIP", "day", Stats.Instance.DaysFromStart(), "level", Stats.Instance.level);
            Analytics.SendEvent("REWARDED_OK", "day", Stats.Instance.DaysFromStart());

            UIManager.Instance.LoadLevel(1);
        });
    }


    private void UpdateHeartsCounter()
    {
        m_CounterText.text = UIManager.Instance.GetCounterText();
    }
}
