/*
 * List of gem dungeons, seeded as empty by the public constructor.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class GetGemDungeonListModel
{
    public List<GemDungeon> gem_dungeon_list;

    public GetGemDungeonListModel()
    {
        gem_dungeon_list = new List<GemDungeon>();
    }
}
