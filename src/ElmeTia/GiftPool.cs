/*
 * Runs a weighted lottery over GiftUnit entries. AddGiftUnit appends a unit and adds its weight to
 * totalWeight. AssignGfitUnitRange then lays the units end to end from 0 to totalWeight.
 * DoSelectGiftUnit draws a number in that span and picks the unit that holds it, and
 * DoGainGiftUnit runs the picked unit's action.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ElmeTia
{
    public class GiftPool
    {
        public List<GiftUnit> poolUnits = new List<GiftUnit>();

        public float totalWeight = 0;
        public int selectedGiftUnit = -1; //如果没有正在被选择的礼物单元，就为-1。如果有正在被选中的礼物单元，就是被选中的礼物单元的id

        /// <summary>
        /// 执行抽取
        /// </summary>
        /// <param name="giftUnit"></param>
        private void GetSelectedGift(GiftUnit giftUnit)
        {
            giftUnit.GetGift();
        }

        public void AddGiftUnit(GiftUnit giftUnit)
        {
            poolUnits.Add(giftUnit);
            totalWeight += giftUnit.weight;
        }

        /// <summary>
        /// 总数之后才能使用
        /// </summary>
        public void AssignGfitUnitRange()
        {
            // Units added after this call keep their default range of (0,0).
            float scrollRange = 0f;
            for (int i = 0; i < poolUnits.Count; i++)
            {
                // Example: weights 2, 1 and 1 give the ranges (0,2), (2,3) and (3,4).
                poolUnits[i].range = new Vector2(scrollRange, scrollRange + poolUnits[i].weight);
                scrollRange += poolUnits[i].weight;
            }
        }

        public void DoDrawLottery()
        {
            DoSelectGiftUnit();
            DoGainGiftUnit();
        }

        public int DoSelectGiftUnit()
        {
            
            var randomNum = Random.Range(0, totalWeight);           
            foreach (var poolUnit in poolUnits)
            {
                // Both ends count and the list is scanned in order, so with those ranges a draw of
                // exactly 2 goes to index 0. A miss returns -1 without writing selectedGiftUnit,
                // so the field keeps any earlier pick.
                if (poolUnit.range.x <= randomNum && randomNum <= poolUnit.range.y)
                {
                    selectedGiftUnit = poolUnits.FindIndex(a=> a.Equals(poolUnit));//找出位置对应的下标
                    return selectedGiftUnit;
                }
            }
            return -1;
        }

        /// <summary>
        /// 已经选择后才能使用
        /// </summary>
        public void DoGainGiftUnit()
        {
            if(selectedGiftUnit != -1)
            {
                GetSelectedGift(poolUnits[selectedGiftUnit]);
                Debug.Log("获取了礼物---------------");
            }
        }
    }
}
