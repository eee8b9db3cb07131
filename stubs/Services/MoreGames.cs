// Stand-in for the maker's "more games" panel and the platform share sheet: the panel shows, raising
// its event (it has no close of its own here); a share shows nothing here.
using System;
using UnityEngine;

public class MoreGamesPanelController : MonoBehaviour
{
    private static MoreGamesPanelController instance;

    public static MoreGamesPanelController Instance => KeptObject.Get(ref instance, "MoreGamesPanel");

    public Action showPanelEvent = delegate { };
    public Action hidePanelEvent = delegate { };

    public void Show() => showPanelEvent();
}

public class ShareInstance : MonoBehaviour
{
    public static ShareInstance sic;
    private void Awake() => sic = this;
    public void ReadlyShare() { }
}
