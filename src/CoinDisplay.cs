/*
 * Caches the required Text component in Awake, so SetText only works once Awake has run.
 */
using UnityEngine;
[RequireComponent(typeof(UnityEngine.UI.Text))]
public class CoinDisplay : MonoBehaviour
{
    private UnityEngine.UI.Text t;

    private void Awake()
    {
        t = GetComponent<UnityEngine.UI.Text>();
    }

    public void SetText(string txt)
    {
        t.text = txt;
    }
}
