using System;

/// <summary>
/// One vehicle's entry in the saved purchase list: whether it is owned and its price in coins.
/// </summary>
[Serializable]
public class ItemInfo
{
    public bool hasItemPurchased;
    public int itemCoinCount;
}
