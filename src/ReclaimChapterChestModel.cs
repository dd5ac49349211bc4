/*
 * Carries looted equipment and user data; with no constructor, both start null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ReclaimChapterChestModel
{
    public List<EquipmentModel> equipment_looted;
    public UserDataModel user_data;
}
