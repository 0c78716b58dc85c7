/*
 * Keeps each vehicle's price and owned flag as one JSON list in PlayerPrefs, under the key
 * GameManager.VEHICLE_PURCHASE_JSON. insertCarPriceData builds that list once from GameManager's
 * COIN_REQUIRED array. It runs on Start and again at the top of both getters. Every read
 * deserializes the whole list from storage, and an index past the end gives a default value. Both
 * purchase methods set the owned flag and write the whole list back. The checked one also takes
 * the price from the coin balance stored under the STAR_TEXT key.
 */
using System;
using UnityEngine;

public class PriceManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        insertCarPriceData();
	}
	
	

    public void insertCarPriceData()
    {
        // The list is built only when no saved list exists, so a player's purchases are never
        // overwritten. This also means later edits to COIN_REQUIRED do not change prices already
        // saved.
        if (!PlayerPrefs.HasKey(GameManager.instance.VEHICLE_PURCHASE_JSON) && (GameManager.instance.COIN_REQUIRED != null))
        {
            PurchaseList mPurchaseList = new PurchaseList();
            mPurchaseList.mPurchaseInfoList = new ItemInfo[GameManager.instance.COIN_REQUIRED.Length];
            for(int i = 0; i < GameManager.instance.COIN_REQUIRED.Length; i++)
            {
                // The first vehicle starts as owned, so a new player always has one vehicle.
                if(i == 0)
                {
                    ItemInfo itemInfo = new ItemInfo();
                    itemInfo.hasItemPurchased = true;
                    itemInfo.itemCoinCount = GameManager.instance.COIN_REQUIRED[i];
                    mPurchaseList.mPurchaseInfoList[i] = itemInfo;
                }
                else
                {
                    ItemInfo itemInfo = new ItemInfo();
                    itemInfo.hasItemPurchased = false;
                    itemInfo.itemCoinCount = GameManager.instance.COIN_REQUIRED[i];
                    mPurchaseList.mPurchaseInfoList[i] = itemInfo;
                }
            }
            String jsonCarPurchase = JsonUtility.ToJson(mPurchaseList);
            PlayerPrefs.SetString(GameManager.instance.VEHICLE_PURCHASE_JSON, jsonCarPurchase);
            Debug.Log("Save car purchase info");
        }
    }

    public int getCarPurchaseCoinCount(int index)
    {
        insertCarPriceData();
        // For example, with three saved prices, index 3 fails the length check and returns 0.
        PurchaseList mPurchaseList = JsonUtility.FromJson<PurchaseList>(PlayerPrefs.GetString(GameManager.instance.VEHICLE_PURCHASE_JSON));
        if(index < mPurchaseList.mPurchaseInfoList.Length)
        {
            return mPurchaseList.mPurchaseInfoList[index].itemCoinCount;
        }
        return 0;
    }

    public bool getHasCarPurchased(int index)
    {
        insertCarPriceData();
        PurchaseList mPurchaseList = JsonUtility.FromJson<PurchaseList>(PlayerPrefs.GetString(GameManager.instance.VEHICLE_PURCHASE_JSON));
        if (index < mPurchaseList.mPurchaseInfoList.Length)
        {
            return mPurchaseList.mPurchaseInfoList[index].hasItemPurchased;
        }
        return false;
    }

    public void onPurchaseCarAtIndexWithoutCheckingCoinAvability(int index)
    {
        // This method does not call insertCarPriceData first, unlike the getters.
        PurchaseList mPurchaseList = JsonUtility.FromJson<PurchaseList>(PlayerPrefs.GetString(GameManager.instance.VEHICLE_PURCHASE_JSON));
        if (index < mPurchaseList.mPurchaseInfoList.Length)
        {
            ItemInfo itemInfo = mPurchaseList.mPurchaseInfoList[index];
            itemInfo.hasItemPurchased = true;
            String jsonCarPurchase = JsonUtility.ToJson(mPurchaseList);
            PlayerPrefs.SetString(GameManager.instance.VEHICLE_PURCHASE_JSON, jsonCarPurchase);
        }
    }

    public bool onPurchaseCarAtIndex(int index)
    {
        // The balance is read before the price lookup, and a missing key counts as 0 coins.
        int currentCoinCount = PlayerPrefs.GetInt(GameManager.instance.STAR_TEXT, 0);
        int coinCount = getCarPurchaseCoinCount(index);
        // For example, a price of 500 against a balance of 700 passes this check, and the balance
        // is saved as 200.
        if (coinCount <= currentCoinCount)
        {
            PurchaseList mPurchaseList = JsonUtility.FromJson<PurchaseList>(PlayerPrefs.GetString(GameManager.instance.VEHICLE_PURCHASE_JSON));
            if (index < mPurchaseList.mPurchaseInfoList.Length)
            {
                ItemInfo itemInfo = mPurchaseList.mPurchaseInfoList[index];
                itemInfo.hasItemPurchased = true;
                PlayerPrefs.SetInt(GameManager.instance.STAR_TEXT, PlayerPrefs.GetInt(GameManager.instance.STAR_TEXT, 0) - coinCount);
                String jsonCarPurchase = JsonUtility.ToJson(mPurchaseList);
                PlayerPrefs.SetString(GameManager.instance.VEHICLE_PURCHASE_JSON, jsonCarPurchase);
            }
            // An index past the end gets a price of 0 from the getter, so it passes the check and
            // returns true with nothing changed.
            return true;
        }
        Debug.Log("Not enough coin. Required "+coinCount);
        return false;
    }
}

/// <summary>
/// JsonUtility cannot serialize a bare array at the top level, so the array is wrapped in this
/// class.
/// </summary>
[Serializable]
public class PurchaseList
{
    public ItemInfo[] mPurchaseInfoList;
}
