/*
 * Tutorial equip reply: the equipment plus the user data.
 */
using System;


[Serializable]
public class EquipTutorialModel
{
    public EquipmentModel equipment;
    public UserDataModel user_data;
}
