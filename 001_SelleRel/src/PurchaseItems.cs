/*
 * Serialized group of store items sharing one store type.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseItems
{
    public string name;
    public eStoreType type;
    public PurchaseItemData[] items;
}
