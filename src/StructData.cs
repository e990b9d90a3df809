/*
 * Shared constants: layer indices resolved by name, UI text colors built from hex bytes, and a
 * command key string.
 */
using UnityEngine;

/// <summary>
/// 髫包ｽｫ隰滂ｽｨ陷ｷ・･陷・・・ｪ郢ｧ蜷ｶ・呈・・ｽ邵ｺ・ｾ郢ｧ繝ｻ・・
/// </summary>
public struct LayerNumber
{
    /// <summary>
    /// Resolved once, at type initialization. NameToLayer returns -1 for a name not defined in the
    /// project's layer settings.
    /// </summary>
    public static readonly int PlayerLayer     = LayerMask.NameToLayer( "Player" );
    public static readonly int EnemyLayer      = LayerMask.NameToLayer( "Enemy" );
    public static readonly int PBulletLayer    = LayerMask.NameToLayer( "PBullet" );
    public static readonly int EBulletLayer    = LayerMask.NameToLayer( "EBullet" );
    public static readonly int EffectLayer     = LayerMask.NameToLayer( "Effect" );
    public static readonly int ItemLayer       = LayerMask.NameToLayer( "Item" );
}

/// <summary>
/// 髴趣ｽ｢隰ｨ・ｨ隹郁ｲ橸ｽ､諢幢ｼ冗ｸｺ荵晢ｽ芽牟・ｳ陞滂ｽ｡邵ｲ繝ｻﾎ匁合闔会ｽ｢陞ゑｽ｡邵ｺ・ｮ闕ｳ雜｣・・・ｺ邵ｺ蜷ｶ・夐ｫ｢・ｽ邵ｺ閨ｲ
/// </summary>
public struct FontColor
{
    public static readonly Color DefaultColor   = Color.white;
    /// <summary>
    /// Each hex byte is divided by 255 to fit the 0 to 1 range, e.g. 0x69 = 105 gives about 0.41.
    /// </summary>
    public static readonly Color LupyColor      = new Color( 0x69 / 255.0f, 0xaf / 255.0f, 0x32 / 255.0f );
    public static readonly Color CoinColor      = new Color( 0xd6 / 255.0f, 0x99 / 255.0f, 0x3d / 255.0f );
}

/// <summary>
/// 陷榊､奇ｽｸ・ｪ隴趣ｽｪ驍ｨ・ｭ陋ｻ譎ｳ・ｽ貅ｽ竊馴怦邏幢ｽｰ蟲ｨ繝ｻ鬨ｾ・｢隨・ｽ｢陷榊､奇ｽｸ・ｪ邵ｺ・ｮ鬩搾ｽｾ驍ｨ蜈ｷ
/// </summary>
public struct CommandKey
{
    /// <summary>
    /// A fixed string key. Code that compares against it must match the exact text.
    /// </summary>
    public static readonly string UpdateBuy       = "Update_Buy";
}
