/*
 * Sets up the terrain editor scene and turns pointer releases into grid cell selection. Awake
 * creates the databases, the editor level under the object canvas and a tile-sized selection
 * marker. Update maps a release below the tool panel to a column and height unless the camera
 * controller reports a pan. SetSelectItemPosition clamps the cell, stores it in selectedTileData,
 * raises NewPositionSelectedEvent and moves the marker. The camera controller toggles selectActive
 * to suppress picks during drags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TerrainEditorController : MonoBehaviour
{

    public Database databasePrefab;
    public ConfigDatabase configDatabasePrefab;
    public GameObject selectObjectPrefab;
    public Level levelPrefab;

    public bool selectActive = true;
    public Camera mainCamera;
    public Canvas gameObjectCanvas;
    public TileData selectedTileData;
    [HideInInspector]
    public GameObject selectObject;
    [HideInInspector]
    public Database database;
    [HideInInspector]
    public ConfigDatabase configDatabase;
    [HideInInspector]
    public Dictionary<Position, int> checkpointValues = new Dictionary<Position, int>();

    /// <summary>
    /// Starts with an empty handler, so Invoke needs no null check while listeners are only added.
    /// </summary>
    public Action<Position> NewPositionSelectedEvent = delegate(Position a) { };
    [HideInInspector]
    public Level level;

    private float defaulColumnWidth, defaultColumnHeight;
    private Vector2 blocker = Vector2.zero;

    private Vector2 Blocker
    {
        get
        {
            // Zero marks the value as not yet computed, so the panel block's screen position is
            // fetched on first use and cached.
            if (blocker == Vector2.zero)
            {
                blocker = RectTransformUtility.WorldToScreenPoint(guiCamera, TerrainEditorPanelController.Instance.block.transform.position);
            }

            return blocker;
        }
    }

    Camera guiCamera;
    private static TerrainEditorController instance; public static TerrainEditorController Instance { get { return instance; } }

    void Awake()
    {
        instance = this;


        database = Instantiate(databasePrefab);
        database.transform.parent = transform;


        configDatabase = Instantiate(configDatabasePrefab);
        configDatabase.transform.parent = transform;

        level = Instantiate(levelPrefab);
        level.isInEditor = true;
        level.transform.parent = gameObjectCanvas.transform;
        level.transform.localScale = Vector3.one;

        checkpointValues = new Dictionary<Position, int>();

        defaulColumnWidth = ConfigDatabase.Instance.levelConfig.tileWidth;
        defaultColumnHeight = ConfigDatabase.Instance.levelConfig.tileHeight;


        selectObject = Instantiate(selectObjectPrefab);
        selectObject.transform.SetParent(gameObjectCanvas.transform);
        selectObject.transform.localScale = new Vector3(defaulColumnWidth, defaultColumnHeight, 1);


        selectedTileData = new TileData();
        selectedTileData.pickupData = null;
    }

    void Start()
    {
        guiCamera = TerrainEditorGuiController.Instance.GuiCamera;
        gameObjectCanvas.transform.localScale = Vector3.one;
        SetSelectItemPosition(new Position(0, 1));
    }

    void Update()
    {
        // Fires on a mouse button release, or on touch 0 ending or being cancelled, in either case
        // only while selectActive is true.
        if (Input.GetMouseButtonUp(0) && selectActive ||
            (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended ||
            Input.GetTouch(0).phase == TouchPhase.Canceled)) && selectActive)
        {
            if (!TerrainEditorCameraController.Instance.cameraMoving)
            {
                Vector3 pointerPosition = TerrainEditorInput.GetPointerPosition();
                // This is the depth from camera to canvas, so ScreenToWorldPoint lands on the
                // canvas plane.
                float z = gameObjectCanvas.transform.position.z - mainCamera.transform.position.z;
                Vector3 actualPosition = new Vector3(pointerPosition.x, pointerPosition.y, z);

                // Releases at or above the panel block's screen height are taken as panel input
                // and ignored.
                if (actualPosition.y >= Blocker.y)
                {
                    return;
                }

                Vector3 point = mainCamera.ScreenToWorldPoint(actualPosition);

                // Cell n spans n*w to (n+1)*w in x and (n-1)*h to n*h in y: with 100 by 100 tiles,
                // point (260, 140) gives round(2.1)=2 and round(1.9)=2.
                int column = (int)Mathf.Round((point.x - defaulColumnWidth / 2f) / defaulColumnWidth);
                int height = (int)Mathf.Round((point.y + defaultColumnHeight / 2f) / defaultColumnHeight);

                SetSelectItemPosition(new Position(column, height));
            }
        }
    }

    public Position GetSelectItemActualPosition()
    {
        Position position = new Position();
        // Truncates instead of rounding, which still returns the cell because the marker sits at
        // cell centres; x 250 gives (250-50)/100 = 2.
        position.index = (int)((selectObject.transform.position.x - defaulColumnWidth / 2f) / defaulColumnWidth);
        position.height = (int)((selectObject.transform.position.y + defaultColumnHeight / 2f) / defaultColumnHeight);

        return position;
    }

    public void SetSelectItemPosition(Position position)
    {
        float z = gameObjectCanvas.transform.position.z - mainCamera.transform.position.z;
        int column = position.index;
        int height = position.height;

        if (column < 0)
        {
            column = 0;
            TerrainEditorPanelController.Instance.WarningToStatusBar("Ez a mező már nem a pálya része. (Mozgasd a kamerát)");
        }

        if (height < 0)
        {
            height = 0;
            TerrainEditorPanelController.Instance.WarningToStatusBar("Ez a mező már nem a pálya része. (Mozgasd a kamerát)");
        }

        Position newPosition = new Position(column, height);

        // Re-selecting the same cell does nothing, so the event fires only on change and before
        // the marker moves.
        if (!newPosition.Equals(selectedTileData.position))
        {
            selectedTileData.position = newPosition;
            NewPositionSelectedEvent.Invoke(newPosition);

            // Places the marker at the cell centre: cell (2, 2) with 100 by 100 tiles lands at
            // (250, 150).
            TerrainEditorController.Instance.selectObject.transform.position
                = new Vector3(column * defaulColumnWidth + defaulColumnWidth / 2f,
                height * defaultColumnHeight - defaultColumnHeight / 2f,
                z);
        }
    }
}
