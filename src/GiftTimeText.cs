/*
 * Hides the gift object once the saved Libao flag equals 1, checked every frame.
 */
using UnityEngine;
public class GiftTimeText : MonoBehaviour
{
    public GameObject gift;

    void Update()
    {
        if (PlayerPrefs.GetInt("Libao") == 1)
        {
            gift.gameObject.SetActive(false);
        }
    }
}
