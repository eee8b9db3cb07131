/*
 * An asset that lists products by id, price, coins, description and sprite. GetProductById scans
 * the list in order and returns the first match, or null if none matches. ServerProduct holds
 * product fields read from the server, including the store-specific payment ids.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/ProductConfig")]
public class ProductConfig : ScriptableObject
{
    public List<ItemProduct> productList;
    public void InitProductCluster()
    {   
    }

    public ItemProduct GetProductById(string id)
    {
        // This is a linear scan: a duplicate id returns the earliest entry, and a null productList
        // throws.
        foreach (var item in productList)
        {
            if(item.productId == id ){
                return item;
            }
        }
        return null;
    }
}
[System.Serializable]
public class ItemProduct{
    public string productId;
    public float productPrice;
    public int productCoin;
    public string productDes;
    public Sprite productSprite;
}
//从服务器的protDay列表获取的协议实体
public class ServerProduct
{
    //protDay.Id
    public string sProductIndex;
    //protDay.goodsId
    public string sProductId;
    //调起支付的Id
    public string sProductXiaomiId;
    //调起支付的Id
    public string sProductSamsungId;
    //物品的价格
    public float sProductPrice;
    //物品的名称
    public string sProductName;
}
