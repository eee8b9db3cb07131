/*
 * One lottery entry: a weight, the span that GiftPool assigns to it, and an optional action that
 * GetGift runs.
 */
using UnityEngine;

namespace ElmeTia
{
    /// <summary>
    /// 礼品包，能够返回礼物内容的权重
    /// </summary>
    public class GiftUnit
    {
        //礼物单元
        //包含信息：权重、在整体中的占比，可以执行的效果（用action实现）
        private System.Action action;

        public float weight;
        public Vector2 range;

        public GiftUnit(float _weight,System.Action _action)
        {
            // A non-positive weight is logged but still stored, so it adds nothing to the pool's
            // total or lowers it.
            if(_weight <= 0)
            {
                Debug.LogError("礼物权重必须为正数");
            }
            this.weight = _weight;
            this.action = _action;
        }

        public void GetGift()
        {
            if(action != null)
            {
                action();
            }
        }
    }
}
