/*
 * Carries an equipment record together with user data; both start null.
 */
using System;

[Serializable]
public class ImproveModel
{
    public EquipmentModel equipment;
    public UserDataModel user_data;
}
