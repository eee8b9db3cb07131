/*
 * A MonoBehaviour with no members; attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tutorial_Ok_Btn : MonoBehaviour
{

}
