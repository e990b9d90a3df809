/// <summary>
/// Weapon levels 1 to 3 map to the values 0 to 2.
/// </summary>
public enum PlayerWeaponType {

    WEAPON_LV_1 = 0,
    WEAPON_LV_2,
    WEAPON_LV_3,
}
