using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Touch-only input helpers; every call reads touch 0 and throws when there is no touch.
/// </summary>
public class TerrainEditorInput
{
    public static bool TapBegin()
    {
        return (Input.GetTouch(0).phase == TouchPhase.Began);
    }

    public static bool TapEnd()
    {
        return (Input.GetTouch(0).phase == TouchPhase.Ended);
    }

    public static Vector3 GetPointerPosition()
    {
        return Input.GetTouch(0).position;
    }
}
