// Stand-in for the game's server: equipment. A piece's stats are its base's level-1 stats times its
// rarity's factor, plus a tenth for each level above 1. Equipping marks the piece, improving raises
// its level for the improve cost, fusing three pieces of a rarity makes the kept one the next rarity,
// breaking down turns pieces into essence, gems are added and engraved.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    EquipmentRarityModel Rarity(Account a, int id)
        => a.login.equipment_rarity.Find(x => x.id == id) ?? throw new Refused(400, "no rarity " + id);

    EquipmentModel Base(int baseId)
        => world.equipment.Find(e => e.equipment_base_id == baseId) ?? throw new Refused(400, "no equipment base " + baseId);

    EquipmentModel Owned(Account a, double id)
        => a.login.inventory_equipment.Find(e => e.equipment_id == id) ?? throw new Refused(404, "no such equipment");

    static double Factor(EquipmentModel p, int level) => p.equipment_rarity_factor * (1 + 0.1 * (level - 1));

    /// <summary>The piece's stats at its rarity and level, from its base.</summary>
    void SetStats(EquipmentModel p)
    {
        EquipmentModel b = Base((int)p.equipment_base_id);
        double f = Factor(p, p.equipment_level);
        p.equipment_strength = (int)Math.Round(b.equipment_strength * f);
        p.equipment_vitality = (int)Math.Round(b.equipment_vitality * f);
        p.equipment_defense = (int)Math.Round(b.equipment_defense * f);
        for (int i = 0; i < p.equipment_strength_children.Count && i < b.equipment_strength_children.Count; i++)
            p.equipment_strength_children[i].child_stat_quantity = Math.Round(b.equipment_strength_children[i].child_stat_quantity * f, 2);
        for (int i = 0; i < p.equipment_vitality_children.Count && i < b.equipment_vitality_children.Count; i++)
            p.equipment_vitality_children[i].child_stat_quantity = Math.Round(b.equipment_vitality_children[i].child_stat_quantity * f, 2);
        for (int i = 0; i < p.equipment_defense_children.Count && i < b.equipment_defense_children.Count; i++)
            p.equipment_defense_children[i].child_stat_quantity = Math.Round(b.equipment_defense_children[i].child_stat_quantity * f, 2);
    }

    void SetRarity(Account a, EquipmentModel p, int rarityId)
    {
        EquipmentRarityModel rarity = Rarity(a, rarityId);
        p.equipment_rarity_id = rarity.id;
        p.equipment_rarity_name = rarity.name;
        p.equipment_rarity_factor = rarity.factor;
        p.equipment_rarity_max_level_improve = rarity.max_level_improve;
        p.equipment_rarity_essence_breakdown = rarity.essence_breakdown;
        SetStats(p);
    }

    /// <summary>A new piece of that base and rarity, added to the player's inventory.</summary>
    EquipmentModel Loot(Account a, int baseId, int rarityId)
    {
        EquipmentModel p = Copy(Base(baseId));
        p.equipment_id = nextId++;
        p.equipment_level = 1;
        SetRarity(a, p, rarityId);
        a.login.inventory_equipment.Add(p);
        return p;
    }

    /// <summary>A piece of a random base of the catalogue (not the tutorial's), at that rarity.</summary>
    EquipmentModel LootRandom(Account a, int rarityId)
    {
        List<EquipmentModel> bases = world.equipment.Where(e => e.equipment_base_id != world.katana_equipment_base_id).ToList();
        return Loot(a, (int)bases[random.Next(bases.Count)].equipment_base_id, rarityId);
    }

    /// <summary>Marks the piece as the one worn in its slot, in place of the slot's other piece.</summary>
    EquipmentModel EquipPiece(Account a, double id)
    {
        EquipmentModel piece = Owned(a, id);
        a.login.equipment_equipped.RemoveAll(e => a.login.inventory_equipment.Find(x => x.equipment_id == e.id_equipment)?.equipment_type_id == piece.equipment_type_id);
        a.login.equipment_equipped.Add(new EquipmentEquippedModel { id_equipment = piece.equipment_id, id_character = 1 });
        return piece;
    }

    bool IsEquipped(Account a, double id) => a.login.equipment_equipped.Any(e => e.id_equipment == id);

    EquipModel Equip(Request r)
    {
        Account a = Auth(r);
        EquipmentModel piece = EquipPiece(a, r.Num("id_equipment"));
        RefreshFlags(a);
        return new EquipModel { equipment = piece, has_quest_unreclaimed = a.login.has_quest_unreclaimed };
    }

    /// <summary>The essence it costs to take a piece from its level to the one desired.</summary>
    static double ImproveCost(Account a, int from, int to)
        => a.login.improve_cost.Where(c => c.level > from && c.level <= to).Sum(c => c.price);

    ImproveModel Improve(Request r)
    {
        Account a = Auth(r);
        EquipmentModel piece = Owned(a, r.Num("id_equipment"));
        int desired = r.Int("level_desired");
        if (desired <= piece.equipment_level || desired > piece.equipment_rarity_max_level_improve) throw new Refused(400, "level out of range");
        double cost = ImproveCost(a, piece.equipment_level, desired);
        if (r.Int("is_magatama") == 1) Pay(ref a.login.magatamas, Math.Ceiling((float)cost * a.login.value_conversion_essence_to_magatama), "magatamas");
        else Pay(ref a.login.essence, cost, "essence");
        piece.equipment_level = desired;
        piece.equipment_current_experience = r.Num("current_experience_desired");
        SetStats(piece);
        return new ImproveModel { equipment = piece, user_data = UserData(a) };
    }

    PreviewEquipmentFuseModel Preview(EquipmentModel p, int level)
    {
        var preview = New<PreviewEquipmentFuseModel>();
        EquipmentModel b = Base((int)p.equipment_base_id);
        double f = Factor(p, level);
        preview.rarity_id = p.equipment_rarity_id;
        preview.rarity_name = p.equipment_rarity_name;
        preview.rarity_factor = p.equipment_rarity_factor;
        preview.rarity_max_level_improve = p.equipment_rarity_max_level_improve;
        preview.rarity_essence_breakdown = p.equipment_rarity_essence_breakdown;
        preview.level = level;
        preview.equipment_strength = Math.Round(b.equipment_strength * f);
        preview.equipment_vitality = Math.Round(b.equipment_vitality * f);
        preview.equipment_defense = Math.Round(b.equipment_defense * f);
        preview.magic_main_stats = p.magic_main_stats;
        preview.magic_secondary_stats = p.magic_secondary_stats;
        return preview;
    }

    static MaxStatModel MaxStat(PreviewEquipmentFuseModel p) => new MaxStatModel
    {
        strength = (float)p.equipment_strength, vitality = (float)p.equipment_vitality, defense = (float)p.equipment_defense
    };

    /// <summary>The piece at each level it can still reach, and at its rarity's last level.</summary>
    PreviewImproveModel PreviewImprove(Request r)
    {
        Account a = Auth(r);
        EquipmentModel piece = Owned(a, r.Num("id_equipment"));
        var reply = New<PreviewImproveModel>();
        for (int level = piece.equipment_level + 1; level <= piece.equipment_rarity_max_level_improve; level++)
        {
            PreviewEquipmentFuseModel p = Preview(piece, level);
            var row = New<PreviewEquipmentImproveModel>();
            row.level = level;
            row.equipment_strength = p.equipment_strength;
            row.equipment_vitality = p.equipment_vitality;
            row.equipment_defense = p.equipment_defense;
            reply.preview_equipment_improve_list.Add(row);
        }
        PreviewEquipmentFuseModel max = Preview(piece, piece.equipment_rarity_max_level_improve);
        reply.preview_equipment_improve_max_level_list = New<PreviewEquipmentImproveMaxLevelModel>();
        reply.preview_equipment_improve_max_level_list.preview_equipment_fuse_list.Add(max);
        reply.max_stat = MaxStat(max);
        return reply;
    }

    int MaxRarity(Account a) => a.login.equipment_rarity.Max(x => x.id);

    /// <summary>Three pieces of one rarity: the kept one goes up a rarity, the two others are used up.</summary>
    FuseModel Fuse(Request r)
    {
        Account a = Auth(r);
        EquipmentModel kept = Owned(a, r.Num("id_equipment_to_fuse"));
        EquipmentModel first = Owned(a, r.Num("id_equipment_to_sacrifice_1"));
        EquipmentModel second = Owned(a, r.Num("id_equipment_to_sacrifice_2"));
        if (kept == first || kept == second || first == second) throw new Refused(400, "three different pieces are needed");
        if (first.equipment_rarity_id != kept.equipment_rarity_id || second.equipment_rarity_id != kept.equipment_rarity_id) throw new Refused(400, "the pieces must share a rarity");
        if (kept.equipment_rarity_id >= MaxRarity(a)) throw new Refused(400, "already the highest rarity");
        if (IsEquipped(a, first.equipment_id) || IsEquipped(a, second.equipment_id)) throw new Refused(400, "an equipped piece can't be used up");
        var reply = new FuseModel { equipment_to_sacrifice_list = new List<EquipmentToSacrificeModel>() };
        foreach (EquipmentModel used in new[] { first, second })
        {
            a.login.inventory_equipment.Remove(used);
            reply.equipment_to_sacrifice_list.Add(new EquipmentToSacrificeModel
            {
                id = used.equipment_id, id_rarity = used.equipment_rarity_id, id_equipment_base = used.equipment_base_id, id_color_type = used.equipment_color_type_id
            });
        }
        SetRarity(a, kept, kept.equipment_rarity_id + 1);
        reply.equipment = kept;
        reply.user_data = UserData(a);
        return reply;
    }

    PreviewFuseModel PreviewFuse(Request r)
    {
        Account a = Auth(r);
        EquipmentModel piece = Owned(a, r.Num("id_equipment"));
        var reply = new PreviewFuseModel
        {
            preview_equipment_with_current_level = New<PreviewEquipmentWithCurrentLevelModel>(),
            preview_equipment_with_max_rarity_level = New<PreviewEquipmentWithMaxRarityLevel>(),
        };
        EquipmentModel fused = Copy(piece);
        SetRarity(a, fused, Math.Min(piece.equipment_rarity_id + 1, MaxRarity(a)));
        reply.preview_equipment_with_current_level.preview_equipment_fuse_list.Add(Preview(fused, piece.equipment_level));
        PreviewEquipmentFuseModel max = Preview(fused, fused.equipment_rarity_max_level_improve);
        reply.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list.Add(max);
        reply.max_stat = MaxStat(max);
        return reply;
    }

    /// <summary>Each piece (not an equipped one) gives its rarity's essence and its level's.</summary>
    BreakdownModel Breakdown(Request r)
    {
        BreakdownPostModel post = r.Json<BreakdownPostModel>("data");
        Account a = Auth(new Request("id_user=" + post.id_user + "&token=" + post.token));
        var reply = new BreakdownModel();
        foreach (double id in post.id_equipment_list)
        {
            EquipmentModel piece = Owned(a, id);
            if (IsEquipped(a, id)) throw new Refused(400, "an equipped piece can't be broken down");
            a.login.essence += piece.equipment_rarity_essence_breakdown
                + (a.login.breakdown_reward?.Find(b => b.level == piece.equipment_level)?.essence_breakdown ?? 0);
            a.login.inventory_equipment.Remove(piece);
            reply.deleted_equipment_id_list.Add(id);
        }
        reply.user_data = UserData(a);
        return reply;
    }

    /// <summary>One of the player's gems goes into the piece, at level 1.</summary>
    AddGemModel AddGem(Request r)
    {
        Account a = Auth(r);
        EquipmentModel piece = Owned(a, r.Num("id_equipment"));
        GemModel gem = a.login.inventory_gem.Find(g => g.gem_id == r.Num("id_gem")) ?? throw new Refused(404, "no such gem");
        if (piece.gem.Count >= Math.Max(1, piece.potential)) throw new Refused(400, "no free gem slot");
        GemModel set = Copy(gem);
        set.gem_quantity = 1;
        set.gem_level = 1;
        piece.gem.Add(set);
        if (--gem.gem_quantity <= 0) a.login.inventory_gem.Remove(gem);
        var reply = new AddGemModel { equipment = piece, has_quest_unreclaimed = a.login.has_quest_unreclaimed };
        reply.gem_id_added_list.Add(gem.gem_id);
        return reply;
    }

    /// <summary>A gem in the piece goes up to the level desired, for the engrave cost in essence.</summary>
    EngraveModel Engrave(Request r)
    {
        Account a = Auth(r);
        EquipmentModel piece = Owned(a, r.Num("id_equipment"));
        GemModel gem = piece.gem.Find(g => g.gem_id == r.Num("id_gem")) ?? throw new Refused(404, "no such gem in that piece");
        int desired = r.Int("level_desired");
        if (desired <= gem.gem_level || !world.engrave_cost.Any(c => c.level == desired)) throw new Refused(400, "level out of range");
        Pay(ref a.login.essence, world.engrave_cost.Where(c => c.level > gem.gem_level && c.level <= desired).Sum(c => c.price), "essence");
        gem.gem_level = desired;
        return new EngraveModel { equipment = piece, user_data = UserData(a) };
    }

    CompareEquipmentModel CompareEquipment(Request r)
    {
        Account a = Auth(r);
        var reply = New<CompareEquipmentModel>();
        EquipmentComparedModel Compared(EquipmentModel p)
        {
            var c = New<EquipmentComparedModel>();
            c.preview_equipment_fuse_list.Add(Preview(p, p.equipment_level));
            return c;
        }
        reply.equipment_compared_1 = Compared(Owned(a, r.Num("id_equipment_1")));
        reply.equipment_compared_2 = Compared(Owned(a, r.Num("id_equipment_2")));
        foreach (EquipmentRarityModel rarity in a.login.equipment_rarity)
            reply.rarity_max_stat_list.Add(new RarityMaxStatModel { rarity_id = rarity.id, rarity_name = rarity.name });
        return reply;
    }
}
