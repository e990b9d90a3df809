/*
 * Game-wide tuning values kept as public static fields on a struct with no instance members. None
 * are readonly, so any code can change one at runtime and every reader sees the new value.
 */
using UnityEngine;

public struct StaticData
{
    /// <summary>
    /// The int literal 30 converts implicitly to float.
    /// </summary>
    public static float MapMoveSpeed            = 30;//繝槭ャ繝怜・菴咲ｽｮ遘ｻ蜍暮溘＆
    public static float ItemAcceleration        = 30.0f;
    /// <summary>
    /// Equals (0, 15, 0).
    /// </summary>
    public static Vector3 addUpperPos           = Vector3.up * 15.0f;

    /// <summary>
    /// A fixed world point (0, 9, 30), shared by every reader.
    /// </summary>
    public static Vector3 AirUnitsBasePos       = new Vector3( 0, 9.0f, 30 );
    /// <summary>
    /// 驕句闕企ｧ鬘橸ｾ难ｨ
    /// </summary>
    public static float EventWeaponTime         = 10;
    
    /// <summary>
    /// 鄒ｻ縺ｿ弱付鄰具ｽｦ
    /// </summary>
    public static float VechicleTime            = 15;
    /// <summary>
    /// 繝懶ｽｦ邵ｺ・､蠕励・繝ｪ繝ｳ髫ｰ・ｽ邵ｺ・ｶ邵ｺ蜉ｱ竊鍋ｹｧ螳夲ｽｸ・ｽ
    /// </summary>
    public static float BounsScale               = 1.3f;

    /// <summary>
    /// MaxStage is 6, the same count as the six names in MapName.
    /// </summary>
    public static int MaxStage                  = 6;
    public static int MaxUpgrade                = 14;

    /// <summary>
    /// 邵ｺ・ｯ邵ｺ・ｭ陞｢ﾂ蜉ｪ縺醍ｸｺ蜉ｱ竊鍋ｹｧ荵晢ｽｹ譎と責邵ｺ蜉ｱ竊鍋ｸｺ・ｮ遶雁｡ｼ・ｽ・ｨ邵ｺ蜉ｱ竊馴勘・ｻ陞ｳ・ｼ邵ｺ・｣邵ｺ・ｽ邵ｺ・ｨ邵ｺ貅ｷ・・・邵ｺ・ｰ
    /// </summary>
    public static float DashTransferCoefficient = 1.3f;

    public static float MAXPosX                 = 5f;
    public static float MinViewPosZ             = 5f;
    public static float VehicleExplosionDamage  = 60;
    public static float VehicleExplosionRange   = 25f;
    /// <summary>
    /// Stored as an int and starts at zero.
    /// </summary>
    public static int bulletChargeTime          = 0;

    //驕比ｸ城・陜励・驥・・驛・・譌｢蟾ｾ・事・雜｣陷ソ・狗ｸｺ・ｦ
    //驕・鄙ｫ・｢遶雁多繝ｻ
    public static float AddBounsExpDistanceNear     = 5;
    /// <summary>
    /// The Far distance (15) is larger than the Near distance (5).
    /// </summary>
    public static float AddBounsExpDistanceFar      = 15;

    public static float VehiclesStartFireEvent      = 0.6f;
    public static float VehiclesFireInterval        = 0.2f;
    /// <summary>
    /// 髴趣ｽｱ陜｣・ｯ陞滂ｽ｡縺・・諤ｯ邵ｺ繝ｻ・､陷会｣ｰ・ｿ陞滂ｽ｡
    /// </summary>
    public static float NextStageRecoveryHP = 0;

    /// <summary>
    /// 陷・ｽｴ闕ｵ・ｺ驍ｵ・ｺ邵ｺ莉｣・-陷ｻ・ｦ髯ｦ蠕宣衍
    /// </summary>
    public static float EventMoveSpeed      = 10;

    /// <summary>
    /// 驛・・諤懶ｽｯ・ｿ陜｣・ｯ鬩穂ｼ夲ｽｶ諢先
    /// </summary>
    public static float SummonAirUnitTIme   = 15;

    /// <summary>
    /// 驛・・諤懶ｽｯ・ｿ陜｣・ｯ鬩穂ｼ夲ｽｶ諢先・・｢鬩穂ｼ夲ｽｶ諢先
    /// </summary>
    public static float SubSummonAirUnitTIme   = 1;

    /// <summary>
    /// Unsigned, like continueCoin, so mixing it with int arithmetic needs explicit casts.
    /// </summary>
    public static uint TipCount = 10;

    /// <summary>
    /// 髫募・竊鍋ｸｺ・｡陋ｹ・ｻ邵ｺ蜉ｱ・・・邵ｺ貅ｯ・ｸ・ｺ隴ｫ貊灰・｡繝ｻ・｢・ｺ邵ｺ貅假ｽ｣・ｾ隴弱ｅ・つ竏壼愛髫补鷹｣幢ｿｽ
    /// </summary>
    public static uint continueCoin = 200;

    public static int SummonAirUnitsStartStage = 7;        //髫懶ｽｨ隴・ｽｺ鬩搾ｽｾ髯ｷ蜀苓ｭ・峇蜉ｱ竊鍋ｸｺ貅倩棔郢晢ｽ｣郢ｧ蜻磯・・ｨ邵ｺ・ｽ髣厄ｽ｢陞ｳ・ｽ

    /// <summary>
    /// Six entries. An index must stay in 0..5, or array access throws IndexOutOfRangeException.
    /// </summary>
    public static string[] MapName              = new string[]{ "Prairie", "Desert", "Rock", "Village", "Bridge", "Town" };

    public static float InvincibilityTime       = 3f;
}
