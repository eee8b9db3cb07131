/*
 * Builds a pool of three gifts with weights 2, 1 and 1 and assigns the ranges (0,2), (2,3) and
 * (3,4). No draw is made, so no action runs.
 */
using UnityEngine;

public class GiftTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var pool = new ElmeTia.GiftPool();

        pool.AddGiftUnit(new ElmeTia.GiftUnit(2f, () => {
            Debug.Log("获取礼物1");
        }));
        pool.AddGiftUnit(new ElmeTia.GiftUnit(1f, () =>
        {
            Debug.Log("获取礼物2");
        }));
        pool.AddGiftUnit(new ElmeTia.GiftUnit(1f, () =>
        {
            Debug.Log("获取礼物3");
        }));

        pool.AssignGfitUnitRange();
    }
}
