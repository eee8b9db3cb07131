using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Touch input helpers; touch 0 is read only when there is one, else the mouse position.
/// </summary>
public class TerrainEditorInput
{
    public static bool TapBegin()
    {
        return (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began);
    }

    public static bool TapEnd()
    {
        return (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended);
    }

    public static Vector3 GetPointerPosition()
    {
        return Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
    }
}
