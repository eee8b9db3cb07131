/*
 * Edits properties of the tile at the editor's selected cell. The select methods check that a tile
 * exists there and record a property kind. ActiveSelectPanel sets a default pickup for the Pickup
 * kind and DeleteProperty clears it; both rebuild the tile by destroying it and creating it again
 * from its data, then clear the kind. CreateOrDeletePickUp works on its own, toggling a pickup on
 * the topmost tile stacked above the selected cell and beautifying the level.
 */
using UnityEngine;

public class TerrainEditorGuiPropertySelectController : MonoBehaviour
{
    public TerrainEditorPanelController panelController;

    enum SelectedType
    {
        Pickup,
        ActionSound,
    }

    /// <summary>
    /// Null means no property kind is chosen; DeleteProperty and ActiveSelectPanel then do nothing.
    /// </summary>
    SelectedType? type = null;
    Tile selectedTile;

    private static TerrainEditorGuiPropertySelectController instance; public static TerrainEditorGuiPropertySelectController Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    bool SelectedProperty()
    {
        // Also refreshes selectedTile, which the property methods and RefreshTerrainObject read
        // afterwards.
        selectedTile = TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position);

        if (selectedTile == null)
        {
            TerrainEditorPanelController.Instance.WarningToStatusBar("Nem jelöltél ki elemet.");
            return false;
        }

        return true;
    }

    public void SelectPickupProperty()
    {
        if (SelectedProperty())
        {
            this.type = SelectedType.Pickup;
            UpdateProperty();
        }

    }

    public void SelectActionSoundProperty()
    {
        if (SelectedProperty())
        {
            this.type = SelectedType.ActionSound;
            UpdateProperty();
        }
    }

    public void DeleteProperty()
    {
        if (this.type != null && SelectedProperty())
        {
            switch (this.type)
            {
                case SelectedType.Pickup:
                    {
                        selectedTile.data.pickupData = null;

                        RefreshTerrainObject();
                        panelController.WarningToStatusBar("Pickup tulajdonságok törlése sikeres.");
                        break;
                    }
                case SelectedType.ActionSound:
                    {
                        RefreshTerrainObject();
                        panelController.WarningToStatusBar("Action Sound tulajdonságok törlése sikeres.");
                        break;
                    }
            }
            this.type = null;
        }
    }

    public void ActiveSelectPanel(bool nextObject = false)
    {
        // With nextObject true, the kind is cleared first, so the rest of the method is skipped.
        if (nextObject) SwitchToSelectPanel();

        if (this.type != null && SelectedProperty())
        {
            switch (this.type)
            {
                case SelectedType.Pickup:
                    {
                        // StringToEnum turns "0" into 0, giving PickupType value 0.
                        selectedTile.data.pickupData = new PickupData((PickupType)StringToEnum("0",typeof(PickupType)));

                        RefreshTerrainObject();
                        panelController.WarningToStatusBar("Pickup tulajdonságok beállítása sikeres.");
                        break;
                    }
                case SelectedType.ActionSound:
                    {
                        RefreshTerrainObject();
                        panelController.WarningToStatusBar("Action Sound tulajdonságok beállítása sikeres.");
                        break;
                    }
            }

            SwitchToSelectPanel();
        }
    }

    public void CreateOrDeletePickUp(PickupType pickupType)
    {
        selectedTile = TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position);

        if (selectedTile == null || selectedTile.data == null)
        {
            panelController.WarningToStatusBar("Nem választottál ki egyetlen elemet sem.");
            return;
        }

        var pos = TerrainEditorController.Instance.selectedTileData.CreateClone();
        var row = pos.position.height;
        var tileData = TerrainEditorController.Instance.selectedTileData;

        Tile tile;
        // Climbs the column from the selected cell while tiles exist, and tileData ends as the
        // topmost tile's data. For tiles at heights 1 to 3 with height 1 selected, heights 1, 2
        // and 3 are found and 4 is empty, so the pickup toggles on height 3.
        while ((tile = TerrainEditorController.Instance.level.GetTile(pos.position)) != null)
        {
            tileData = tile.data;
            row++;
            pos.position.height++;
        }

        if (tileData.pickupData != null)
        {
            tileData.pickupData = null;
        }
        else
        {
            tileData.pickupData = new PickupData(pickupType);
        }

        // The tile is rebuilt from its data so the level shows the changed pickup, and Beautify
        // then runs over the level.
        var tileDataClone = tileData.CreateClone();
        TerrainEditorController.Instance.level.DestroyTileAtPosition(tileDataClone.position);
        TerrainEditorController.Instance.level.CreateTile(tileDataClone);
        TerrainEditorController.Instance.level.Beautify();
    }

    void RefreshTerrainObject()
    {
        // The data is captured before the tile at its position is destroyed, then used to create
        // the replacement.
        var baseData = selectedTile.data.CreateClone();

        TerrainEditorController.Instance.level.DestroyTileAtPosition(baseData.position);
        TerrainEditorController.Instance.level.CreateTile(baseData);
    }

    void SwitchToSelectPanel()
    {
        this.type = null;
    }

    int StringToEnum(string str, System.Type type)
    {
        int value = System.Convert.ToInt32(str);
        var enumTypes = System.Enum.GetNames(type);

        // Checks the number only against the count of names, so a negative or out-of-range value
        // gives 0, e.g. "5" for a three-name enum; non-numeric text makes Convert.ToInt32 throw.
        if (value < 0 || value >= enumTypes.Length) return 0;

        return value;
    }

    void UpdateProperty()
    {
        if (selectedTile == null) return;
    }
}
