/*
 * Holds an integer id on a slot-machine item and has no other logic.
 */
using UnityEngine;


public class OneArmContent : MonoBehaviour
{
	[Header("对应奖池的中礼物的id")]
	public int id;
}
