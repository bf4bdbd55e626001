using UnityEngine;

/// <summary>
/// Frames the board: EditorCamera picks an orthographic view, otherwise a perspective one, both
/// fitted into a fixed band of the screen.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController Instance;

    public bool EditorCamera;
    
    public Vector3 PositionOffset;
    public Vector3 RotationOffset;

    private Camera mainCam;

    private Vector3 baseRotation = new Vector3(90f, 0f, 0f);

    private void OnEnable()
    {
        Instance = this;
        mainCam = Camera.main;
    }

    public void SetCamera(Vector3 midPosition, Vector2Int size)
    {
        // Rotation is reset on every call so the RotateAround steps in SetPerspective start from
        // baseRotation instead of stacking on the previous framing.
        transform.rotation = Quaternion.Euler(baseRotation);

        if (EditorCamera)
        {
            SetOrthographic(midPosition, size);
        }
        else
        {
            SetPerspective(midPosition, size);
        }
    }

    private void SetOrthographic(Vector3 midPosition, Vector2Int size)
    {
        // Viewport fractions of the screen the board must fit into, giving globalSize (0.9, 0.55)
        // and yCorrection 0.5 - 0.425 = 0.075.
        Vector2 topLeft = new Vector2(0.05f, 0.15f);
        Vector2 bottomRight = new Vector2(0.95f, 0.7f);

        Vector2 globalSize = bottomRight - topLeft;

        // Value of global Screen.aspect
        float globalAspect = globalSize.x / globalSize.y * mainCam.aspect;

        // Screen.aspect of the game space in world points
        float gameplayAspect = (size.x + 2) / (float)(size.y + 2);

        // Needed orthographic size
        float halfSize = (size.y + 2) * Mathf.Max(1, gameplayAspect / globalAspect) * 0.5f / globalSize.y;
        // The board plus a one-cell border (+2) must fit; Max(1, ...) enlarges the height only
        // when the width is the limit. Example: 5x7 board on a 0.5 aspect screen: 0.778 / 0.818 <
        // 1, so halfSize = 9 * 0.5 / 0.55 = 8.18.
        mainCam.orthographicSize = halfSize;

        // Correction of camera position to match its center with the center of the UI space
        float yCorrection = 0.5f - (topLeft.y + bottomRight.y) * 0.5f;

        // Camera position
        transform.position = midPosition + PositionOffset + Vector3.forward * (yCorrection * halfSize * 2f);
    }

    private void SetPerspective(Vector3 midPosition, Vector2Int size)
    {
        Vector2 topLeft = new Vector2(0.05f, 0.1f);
        Vector2 bottomRight = new Vector2(0.95f, 0.75f);

        Vector2 globalSize = bottomRight - topLeft;

        // Value of global Screen.aspect
        float globalAspect = globalSize.x / globalSize.y * mainCam.aspect;

        // Screen.aspect of the game space in world points
        float gameplayAspect = (size.x + 2) / (float)(size.y + 2);

        // Needed orthographic height in world points at a depth of 1 unit
        float heightDepth1 = (size.y + 2) * Mathf.Max(1, gameplayAspect / globalAspect);

        // Global height in units at a depth of 1 unit
        float globalHeight = heightDepth1 * 0.5f / globalSize.y;

        // Correction of camera position to match its center with the center of the UI space
        float yCorrection = 0.5f - (topLeft.y + bottomRight.y) * 0.5f;

        // Camera position
        Vector3 deltaPosition = new Vector3(0, heightDepth1 / globalSize.y, yCorrection * globalHeight * 2f);
        transform.position = midPosition + PositionOffset + deltaPosition;
        
        // Order matters: rotations about x, then y, then z, each around the board centre and
        // relative to baseRotation.
        transform.RotateAround(midPosition, Vector3.right, RotationOffset.x - baseRotation.x);
        transform.RotateAround(midPosition, Vector3.up, RotationOffset.y - baseRotation.y);
        transform.RotateAround(midPosition, Vector3.forward, RotationOffset.z - baseRotation.z);
    }
}
