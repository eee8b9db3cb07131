/*
 * Polls every frame for a saved flag; when it equals 1, it opens one menu panel and deletes the
 * key so the panel opens only once.
 */
using UnityEngine;

public class CheckTutorialStatus : MonoBehaviour
{
    public PanelManager panelManager;
    public MenuPanel menuPanel;
    // Start is called before the first frame update
    void Start()
    {
        // Start runs before the first Update, so menuPanel is taken from index 12 of screenPrefabs
        // before Check uses it, replacing any inspector value.
        menuPanel = panelManager.screenPrefabs[12];
    }

    // Update is called once per frame
    void Update()
    {
        Check();
    }

    private void Check()
    {
        if (PlayerPrefs.HasKey("TutorialControllerisDestory"))
        {
            if (PlayerPrefs.GetInt("TutorialControllerisDestory") == 1)
            {
                Debug.Log("PopUp the new player pass level windows");
                panelManager.OpenPanel(menuPanel, null, 0);
                PlayerPrefs.DeleteKey("TutorialControllerisDestory");
            }
        }
    }
}
