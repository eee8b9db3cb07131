/*
 * Tints the assigned Image to show cloud save state: green for success, cyan for progress, red for
 * error.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSaveIndicator : MonoBehaviour 
{

    public Image image;

    public void IndicateSuccess()
    {
        image.color = Color.green;
    }

    public void IndicateProgress()
    {
        image.color = Color.cyan;
    }

    public void IndicateError()
    {
        image.color = Color.red;
    }

}
