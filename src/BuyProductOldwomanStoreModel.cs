/*
 * Purchase reply from the Oldwoman store: the store state, the user data and the user's
 * usable-item inventory, which starts empty.
 */
using System.Collections.Generic;
using System;



[Serializable]
public class BuyProductOldwomanStoreModel
{
    public OldwomanStoreModel oldwoman_store;
    public UserDataModel user_data;
    public List<UsableItemModel> user_inventory_usable_item;
    public BuyProductOldwomanStoreModel()
    {
        user_inventory_usable_item = new List<UsableItemModel>();
    }
}
