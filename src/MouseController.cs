using UnityEngine;

public static class MouseController
{
    public static bool IsMouseClick(int button)
    {
        return Input.GetMouseButtonDown(button);
    }

    public static Vector3 PressPoint()
    {
        return GetWorldPositionOnPlane(Input.mousePosition);
    }

    /// <summary>
    /// The point on the y = 0 plane under the screen point, through Camera.main.
    /// </summary>
    public static Vector3 GetWorldPositionOnPlane(Vector3 screenPosition)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        return ray.origin + ray.direction * (-ray.origin.y / ray.direction.y);
    }
}
