/*
 * Holds the settings toggles and relays mouse events. On enable it copies the saved mute flags
 * into the toggles and reapplies them to sound and vibration. Start initialises ads, the banner
 * and analytics. OnDown and OnDrag pass the current mouse position to whatever has subscribed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProc : MonoBehaviour
{
    public static UIProc Instance;

    public Toggle m_SFXToggle;
    public Toggle m_VibroToggle;

    public delegate void MouseEvent(Vector3 position);
    public MouseEvent OnDown;
    public MouseEvent OnDrag;

    private void OnEnable()
    {
        Instance = this;

        m_SFXToggle.isOn = Stats.Instance.muteSFX;
        m_VibroToggle.isOn = Stats.Instance.muteVibro;

        // Calling the handlers directly applies the restored state to SoundManager and Vibro,
        // whether or not the toggles' change events fire.
        onClickSFXMUTE();
        onClickVibroMute();
    }

    private void Start()
    {
        ADs.Init(ADType.All);
        ADs.ShowBanner(false);
        Analytics.Initialize();
    }

    public void OnMouseDown()
    {
        OnDown?.Invoke(Input.mousePosition);
    }

    public void OnMouseDrag()
    {
        OnDrag?.Invoke(Input.mousePosition);
    }

    public void onClickNOAds()
    {
        
    }
    
    public void onClickRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.alsadex.lovemaze");
    }
    
    public void onClickSFXMUTE()
    {
        // A toggle that is on means muted, because isOn is stored as-is into the mute flag.
        Stats.Instance.muteSFX = m_SFXToggle.isOn;
        SoundManager.MuteSFX(Stats.Instance.muteSFX);
    }

    public void onClickVibroMute()
    {
        Stats.Instance.muteVibro = m_VibroToggle.isOn;
        Vibro.Mute(Stats.Instance.muteVibro);
    }


}
