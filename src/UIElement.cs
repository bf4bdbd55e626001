/*
 * Base for UI panels. SetVisible switches the GameObject and then calls the OnShow or OnHide hook
 * that subclasses override.
 */
using UnityEngine;

public class UIElement : MonoBehaviour
{
    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);

        if (visible)
            OnShow();
        else
            OnHide();
    }

    public bool IsVisible
    {
        // activeSelf reflects only this object's own flag, not whether its parents are active.
        get { return gameObject.activeSelf; }
    }


    public virtual void OnShow()
    {
    }
    public virtual void OnHide()
    {
    }
}
