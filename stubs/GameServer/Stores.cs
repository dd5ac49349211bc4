// Stand-in for the game's server: the old woman's store (coins: essence, potions, omamoris), the old
// man's (magatamas: equipment), the chest store, energy and coins bought with magatamas, and the
// real-money products, which always answer unpaid.
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>The store as the player has it; a reset (paid with coins) puts every product back.</summary>
    OldwomanStoreModel GetOldwomanStore(Request r)
    {
        Account a = Auth(r);
        OldwomanStoreModel store = a.oldwoman_store;
        if (r.Int("reset") == 1)
        {
            Pay(ref a.login.mons, store.next_reset_price, "coins");
            store.num_resets++;
            store.next_reset_price *= 2;
            store.product_essence_list.ForEach(p => p.is_purchased = false);
            store.product_usable_items_list.ForEach(p => p.is_purchased = 0);
            store.product_raid_ticket_list.ForEach(p => p.is_purchased = false);
        }
        store.user_mons = a.login.mons;
        return store;
    }

    BuyProductOldwomanStoreModel OldwomanBought(Account a)
    {
        a.oldwoman_store.user_mons = a.login.mons;
        var reply = New<BuyProductOldwomanStoreModel>();
        reply.oldwoman_store = a.oldwoman_store;
        reply.user_data = UserData(a);
        reply.user_inventory_usable_item = a.login.inventory_usable_item;
        return reply;
    }

    BuyProductOldwomanStoreModel BuyProductEssenceOldWoman(Request r)
    {
        Account a = Auth(r);
        ProductEssenceModel p = a.oldwoman_store.product_essence_list.Find(x => x.id == r.Int("id_product") && x.slot == r.Int("slot")) ?? throw new Refused(404, "no such product");
        if (p.is_purchased) throw new Refused(409, "already bought");
        Pay(ref a.login.mons, p.price, "coins");
        p.is_purchased = true;
        a.login.essence += p.quantity;
        return OldwomanBought(a);
    }

    BuyProductOldwomanStoreModel BuyProductUsableItemOldwoman(Request r)
    {
        Account a = Auth(r);
        ProductUsableItemsModel p = a.oldwoman_store.product_usable_items_list.Find(x => x.id == r.Int("id_product") && x.slot == r.Int("slot")) ?? throw new Refused(404, "no such product");
        if (p.is_purchased == 1) throw new Refused(409, "already bought");
        if (a.login.inventory_usable_item.Sum(u => u.quantity) + p.quantity > a.login.max_inventory_usable_item) throw new Refused(409, "the potion inventory is full");
        Pay(ref a.login.mons, p.price, "coins");
        p.is_purchased = 1;
        AddUsableItem(a, p.usable_item_id, p.quantity, null);
        return OldwomanBought(a);
    }

    BuyProductOldwomanStoreModel BuyProductRaidTicketOldWoman(Request r)
    {
        Account a = Auth(r);
        ProductRaidTicketModel p = a.oldwoman_store.product_raid_ticket_list.Find(x => x.id == r.Int("id_product") && x.slot == r.Int("slot")) ?? throw new Refused(404, "no such product");
        if (p.is_purchased) throw new Refused(409, "already bought");
        Pay(ref a.login.mons, p.price, "coins");
        p.is_purchased = true;
        a.login.raid_tickets += p.quantity;
        return OldwomanBought(a);
    }

    /// <summary>The old man's pieces; a reset (paid with magatamas) puts them back on sale.</summary>
    OldmanStoreModel GetOldmanStore(Request r)
    {
        Account a = Auth(r);
        OldmanStoreModel store = a.oldman_store;
        if (r.Int("reset") == 1)
        {
            Pay(ref a.login.magatamas, store.next_reset_price, "magatamas");
            store.num_resets++;
            store.product_equipment_wanted_list.ForEach(p => p.is_purchased = false);
        }
        store.user_magatamas = a.login.magatamas;
        return store;
    }

    BuyProductOldmanStoreModel BuyProductEquipmentOldman(Request r)
    {
        Account a = Auth(r);
        ProductEquipmentWanted p = a.oldman_store.product_equipment_wanted_list.Find(x => x.id == r.Int("id_product")) ?? throw new Refused(404, "no such product");
        if (p.is_purchased) throw new Refused(409, "already bought");
        if (a.login.inventory_equipment.Count >= a.login.max_inventory_equipment) throw new Refused(409, "the inventory is full");
        Pay(ref a.login.magatamas, p.price, "magatamas");
        p.is_purchased = true;
        var reply = New<BuyProductOldmanStoreModel>();
        reply.product_equipment_bought_list = p.equipment.Select(e => Loot(a, (int)e.equipment_base_id, p.rarity_id)).ToList();
        a.oldman_store.user_magatamas = a.login.magatamas;
        reply.oldman_store = a.oldman_store;
        reply.user_data = UserData(a);
        return reply;
    }

    GetChestStoreModel GetChestStore(Request r)
    {
        Account a = Auth(r);
        var reply = New<GetChestStoreModel>();
        reply.product_chest_list = world.chests.Where(c => a.login.level >= c.min_level).Select(c =>
        {
            ProductChestList chest = Copy(c);
            chest.count_daily_free_attemps = a.free_chests_used.TryGetValue(c.id, out int used) ? used : 0;
            return chest;
        }).ToList();
        return reply;
    }

    /// <summary>
    /// Opening chests: three pieces each, one of them at the chest's guaranteed rarity and the others
    /// between its lowest and that. Free while the day's free openings last, else paid in magatamas (or coins when it has no
    /// magatama price).
    /// </summary>
    DropEquipmentFromChestModel DropEquipmentFromChest(Request r)
    {
        Account a = Auth(r);
        ProductChestList chest = world.chests.Find(c => c.id == r.Int("id_chest")) ?? throw new Refused(404, "no such chest");
        int quantity = r.Int("quantity");
        if (quantity != 1 && quantity != 10 && quantity != 25) throw new Refused(400, "1, 10 or 25 chests");
        if (a.login.inventory_equipment.Count + 3 * quantity > a.login.max_inventory_equipment) throw new Refused(409, "the inventory is full");
        int used = a.free_chests_used.TryGetValue(chest.id, out int n) ? n : 0;
        if (r.Int("is_free") == 1)
        {
            if (!chest.has_free_option || quantity != 1 || used >= chest.max_daily_free_attemps) throw new Refused(409, "no free opening left");
            a.free_chests_used[chest.id] = used + 1;
        }
        else if (chest.magatama_price > 0) Pay(ref a.login.magatamas, quantity == 1 ? chest.magatama_price : quantity == 10 ? chest.magatama_price_x10 : chest.magatama_price_x25, "magatamas");
        else Pay(ref a.login.mons, quantity == 1 ? chest.mons_price : quantity == 10 ? chest.mons_price_x10 : chest.mons_price_x25, "coins");
        var reply = New<DropEquipmentFromChestModel>();
        for (int i = 0; i < quantity; i++)
        {
            reply.equipment_looted.Add(LootRandom(a, chest.guaranteed_id_equipment_rarity));
            for (int j = 0; j < 2; j++) reply.equipment_looted.Add(LootRandom(a, random.Next(chest.min_id_equipment_rarity, chest.guaranteed_id_equipment_rarity + 1)));
        }
        reply.count_daily_free_attemps = a.free_chests_used.TryGetValue(chest.id, out n) ? n : 0;
        reply.user_data = UserData(a);
        return reply;
    }

    /// <summary>Energy for magatamas; each purchase of the day costs the next price of the list.</summary>
    UserDataModel BuyEnergy(Request r)
    {
        Account a = Auth(r);
        List<BuyEnergyPriceModel> prices = a.login.buy_energy_price_list;
        BuyEnergyPriceModel price = prices.Find(p => p.num_attemps == a.login.buy_energy_num_attemps + 1) ?? throw new Refused(409, "no more energy today");
        Pay(ref a.login.magatamas, price.price, "magatamas");
        a.login.current_energy += (int)price.energy;
        a.login.buy_energy_num_attemps++;
        return UserData(a);
    }

    /// <summary>Coins for magatamas; each purchase of the day costs the next price of the list.</summary>
    UserDataModel BuyMons(Request r)
    {
        Account a = Auth(r);
        List<BuyMonsPriceModel> prices = a.login.buy_mons_price_list;
        BuyMonsPriceModel price = prices.Find(p => p.num_attemps == a.login.buy_mons_num_attemps + 1) ?? throw new Refused(409, "no more coins today");
        Pay(ref a.login.magatamas, price.price, "magatamas");
        a.login.mons += price.mons;
        a.login.buy_mons_num_attemps++;
        return UserData(a);
    }

    /// <summary>Real money: no payment ever reaches this stand-in, so the product is unpaid and nothing changes.</summary>
    BuyProductSubscriptionModel BuyProductMagatama(Request r) => Unpaid(Auth(r));

    BuyProductSubscriptionModel BuyProductSubscription(Request r) => Unpaid(Auth(r));

    BuyProductSubscriptionModel Unpaid(Account a) => new BuyProductSubscriptionModel { in_app_purchase_list = a.login.in_app_purchase_list, user_data = UserData(a) };
}
