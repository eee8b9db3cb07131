/*
 * Pans the editor camera by dragging and by fixed steps. A tap start arms a drag; once the pointer
 * has moved more than a quarter of movingSpeed, it becomes a pan that turns off tile selection on
 * TerrainEditorController, moves the camera against the pointer each frame and sets cameraMoving.
 * On tap end, a coroutine waits until the end of the frame before clearing cameraMoving and
 * re-enabling selection, so that release is not taken as a tile pick.
 */
using UnityEngine;

public class TerrainEditorCameraController : MonoBehaviour
{
    public enum MovingType
    {
        Up,
        Down,
        Left,
        Right
    }

    [HideInInspector]
    public bool cameraMoving;

    public bool activeController = true;

    private Camera mainCamera;
    private Vector3 beginPosition;
    private Vector3 beginPointEndActualPointDistance;
    /// <summary>
    /// Stays 1 until InitCameraToSelectedObject sets it to the mean tile size; with 100 by 100
    /// tiles it becomes 100, so drags start past 25 pixels and each MovingCamera step moves 100
    /// units.
    /// </summary>
    private float movingSpeed = 1;

    private bool cameraMovingWithMouse;
    private bool clickedWithMouse;
    private static TerrainEditorCameraController instance;
    public static TerrainEditorCameraController Instance { get { return instance; } }



    void Awake()
    {
        instance = this;
        mainCamera = gameObject.GetComponent<Camera>();
    }

    void Start()
    {
        InitCameraToSelectedObject();
    }

    void Update()
    {
        if (!activeController)
            return;

        Vector3 actualPointerPosition = TerrainEditorInput.GetPointerPosition();

        // TapBegin and TapEnd read only touch 0, so a drag can start and end only with touch, not
        // with the mouse.
        if (TerrainEditorInput.TapBegin())
        {
            beginPosition = actualPointerPosition;
            clickedWithMouse = true;
        }

        if (cameraMovingWithMouse || clickedWithMouse)
        {
            beginPointEndActualPointDistance = actualPointerPosition - beginPosition;
        }

        // Uses the Manhattan distance; resetting beginPosition here keeps the threshold distance
        // out of the first pan step.
        if (clickedWithMouse && (Mathf.Abs(beginPointEndActualPointDistance.x) + Mathf.Abs(beginPointEndActualPointDistance.y)) > movingSpeed / 4)
        {
            beginPosition = actualPointerPosition;
            clickedWithMouse = false;
            cameraMovingWithMouse = true;
            TerrainEditorController.Instance.selectActive = false;
        }

        if (cameraMovingWithMouse && actualPointerPosition != beginPosition)
        {
            beginPosition = actualPointerPosition;
            // The camera moves opposite the pointer, scaled by zoom: at orthographicSize 300, a 10
            // pixel move to the right shifts the camera 15.5 units to the left.
            mainCamera.transform.position -= beginPointEndActualPointDistance * 1.55f * (mainCamera.orthographicSize / 300);
            cameraMoving = true;
        }

        if (cameraMovingWithMouse || clickedWithMouse)
        {
            if (TerrainEditorInput.TapEnd())
            {
                clickedWithMouse = cameraMovingWithMouse = false;
                StartCoroutine(CameraMoving(false));
            }
        }
    }

    System.Collections.IEnumerator CameraMoving(bool active)
    {
        yield return new WaitForEndOfFrame();
        cameraMoving = active;
        TerrainEditorController.Instance.selectActive = true;
    }

    public void InitCameraToSelectedObject()
    {
        Vector3 distance = mainCamera.ScreenToWorldPoint(Vector3.zero);

        var objectPos = TerrainEditorController.Instance.selectObject.transform.position;
        var cameraPos = TerrainEditorController.Instance.mainCamera.transform.position;
        Vector3 petPos = cameraPos - objectPos - distance;
        // The world point of the screen's bottom-left corner is subtracted for x but added for y,
        // and z is forced to 0.
        cameraPos = new Vector3(petPos.x, (cameraPos + objectPos + distance).y, 0);

        TerrainEditorController.Instance.mainCamera.transform.position = new Vector3(cameraPos.x, cameraPos.y , 0);

        movingSpeed = (ConfigDatabase.Instance.levelConfig.tileHeight + ConfigDatabase.Instance.levelConfig.tileWidth) / 2;
    }

    public void CameraToSelected()
    {
        Vector3 pos = TerrainEditorController.Instance.selectObject.transform.position;
        TerrainEditorController.Instance.mainCamera.transform.position = new Vector3(pos.x, pos.y + (ConfigDatabase.Instance.levelConfig.tileHeight * 2), pos.z);
    }

    public void MovingCamera(MovingType type)
    {
        switch (type)
        {
            case MovingType.Up: mainCamera.transform.position += Vector3.up * movingSpeed; break;
            case MovingType.Down: mainCamera.transform.position += Vector3.down * movingSpeed; break;
            case MovingType.Left: mainCamera.transform.position += Vector3.left * movingSpeed; break;
            case MovingType.Right: mainCamera.transform.position += Vector3.right * movingSpeed; break;
        }
    }
}
