// Stand-in for the maker's "more games" panel and the platform share sheet: the panel shows and
// hides, raising its events; a share is recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoreGamesPanelController : MonoBehaviour
{
    private static MoreGamesPanelController instance;

    public static MoreGamesPanelController Instance => KeptObject.Get(ref instance, "MoreGamesPanel");

    public Action showPanelEvent = delegate { };
    public Action hidePanelEvent = delegate { };
    public bool IsShown { get; private set; }

    public void Show() { IsShown = true; showPanelEvent(); }
    public void Hide() { IsShown = false; hidePanelEvent(); }
}

public class ShareInstance : MonoBehaviour
{
    public static ShareInstance sic;
    public readonly List<string> shared = new List<string>();
    private void Awake() => sic = this;
    public void ReadlyShare() => shared.Add("share");
}
