/*
 * Engrave reply: the equipment together with the user data.
 */
using System;

[Serializable]
public class EngraveModel
{
    public EquipmentModel equipment;
    public UserDataModel user_data;

}
