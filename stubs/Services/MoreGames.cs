// Stand-in for the maker's "more games" panel and the platform share sheet: the panel shows, raising
// its event, and its close raises the hide event; a share shows nothing here.
using System;
using UnityEngine;

public class MoreGamesPanelController : MonoBehaviour
{
    private static MoreGamesPanelController instance;

    public static MoreGamesPanelController Instance => KeptObject.Get(ref instance, "MoreGamesPanel");

    public Action showPanelEvent = delegate { };
    public Action hidePanelEvent = delegate { };

    public void Show() => showPanelEvent();
    public void Hide() => hidePanelEvent();
}

public class ShareInstance : MonoBehaviour
{
    public static ShareInstance sic;
    private void Awake() => sic = this;
    public void ReadlyShare() { }
}
