/*
 * Serializable record of one in-app product: its ID, product type, price and an integer value.
 */
using UnityEngine;

[System.Serializable]
public class IAPProduct
{
    public string productID;
    public PType productType;
    public float price;
    public int value;

}
