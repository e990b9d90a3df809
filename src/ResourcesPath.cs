/*
 * Builds Resources-relative path strings by nesting string.Format on shared prefixes. Where {{0}}
 * appears, the result keeps a literal {0} (or {0}/{1}) that callers fill in with their own format
 * call.
 */
using UnityEngine;

/// <summary>
/// 繝ｪ繧ｽ繝ｼ繧ｹ縺ｾ縺ｧ縺ｮ繝代せ逶ｴ譖ｸ縺阪＠縺ｪ縺・◆繧√・譫捺ｧ狗ｮ｡逅・
/// </summary>
public struct ResourcesPath
{
    // prefab
    private static readonly string PrefabPath       = "Prefab/";
    /// <summary>
    /// Static initializers run in textual order, so each prefix must be declared above its users.
    /// If one were read too early it would still be null, and string.Format would silently drop it
    /// as an empty string.
    /// </summary>
    private static readonly string ObjectsPath      = string.Format( "{0}Objects/",PrefabPath );
    public static readonly string BulletPath        = string.Format( "{0}Bullet/", ObjectsPath );
    public static readonly string EnemyBulletPath   = string.Format( "{0}Enemy/", BulletPath );
    /// <summary>
    /// Gives "Prefab/Objects/Bullet/Player/{0}", a template for a bullet name.
    /// </summary>
    public static readonly string PlayerBulletPath  = string.Format("{0}Player/{{0}}",BulletPath);

    public static readonly string ItemPath              = string.Format("{0}Item/",ObjectsPath );
    /// <summary>
    /// No trailing slash: "Prefab/Objects/Item/FieldGetItem" is itself the folder or asset path,
    /// unlike ItemPath.
    /// </summary>
    public static readonly string FieldItemPath         = string.Format("{0}FieldGetItem", ItemPath );
    public static readonly string ObstaclePath          = string.Format("{0}Obstacle", ObjectsPath );
    public static readonly string OptionalFieldGetItemPath = string.Format("{0}OptionalFieldGetItem", ItemPath );
    public static readonly string ActiveItemPath        = string.Format("{0}ActiveItem", ItemPath );
    public static readonly string VehiclePath           = string.Format( "{0}Boarding/", ObjectsPath );
    public static readonly string OtherPath             = string.Format("{0}Other/{{0}}", ObjectsPath );

    private static readonly string EffectPath   = string.Format("{0}Effect/",PrefabPath);
    public static readonly string CommonEffectPath   = string.Format("{0}Common", EffectPath );
    /// <summary>
    /// The number is appended directly, as in "Prefab/Effect/Stage{0}" becoming
    /// "Prefab/Effect/Stage3" for 3.
    /// </summary>
    public static readonly string StageEffectPath   = string.Format("{0}Stage{{0}}", EffectPath );
    public static readonly string OptionalEffectPath   = string.Format("{0}Optional/{{0}}", EffectPath );
    public static readonly string FireEffectPath   = string.Format("{0}Gun/{{0}}", EffectPath );

    public static readonly string CharacterPath         = string.Format( "{0}Character/", PrefabPath );
    public static readonly string PlayerPath            = string.Format("{0}Player/{{0}}", CharacterPath );
    public static readonly string EnemySubordinatePath  = string.Format("{0}Enemy/Subordinate", CharacterPath );
    public static readonly string EnemyVehiclePath      = string.Format("{0}Enemy/Vehicle", CharacterPath );
    /// <summary>
    /// Gives "Prefab/Character/Enemy/Boss/Stage{0}".
    /// </summary>
    public static readonly string EnemyBossPath      = string.Format("{0}Enemy/Boss/Stage{{0}}", CharacterPath );

    /// <summary>
    /// Two placeholders, "Prefab/Weapon/{0}/{1}", so callers must pass two arguments.
    /// </summary>
    public static readonly string WeaponPath             = string.Format("{0}Weapon/{{0}}/{{1}}", PrefabPath );

    public static readonly string UIPath                   = string.Format( "{0}UI/", PrefabPath );
    /// <summary>
    /// Gives "Prefab/UI/UIPanel/{0}".
    /// </summary>
    public static readonly string UIPanelPath             = string.Format( "{0}UIPanel/{{0}}", UIPath );
    public static readonly string UIItemPath             = string.Format( "{0}UIItem/{{0}}", UIPath );

    //image
    public static readonly string ImagePath             = "Image/";
    /// <summary>
    /// Image paths start from their own root, "Image/", not from the prefab folder.
    /// </summary>
    public static readonly string CharacterImagePath = string.Format( "{0}Character/", ImagePath );
    public static readonly string StageImagePath        = string.Format( "{0}LoadingBG/", ImagePath );

    //sound
    public static readonly string SoundPath             = "Sound/";
    /// <summary>
    /// Gives "Sound/Effect" with no trailing slash.
    /// </summary>
    public static readonly string EffectSoundPath       = string.Format("{0}Effect", SoundPath );
    public static readonly string BGMPath               = string.Format( "{0}BGM", SoundPath );

    //table
    public static readonly string StageEnemySpawnTablePath = "Table/Stage/";
    /// <summary>
    /// Plain literals: the stage table path ends with a slash, the tutorial path does not.
    /// </summary>
    public static readonly string TutorialTablePath        = "Table/Tutorial";

    //縺昴ｌ縺昴ｌ縺ｮStage繝槭ャ繝嶺ｸ翫・Prefab菴咲ｽｮ縺ｯ蜊ｳ霆｢謠帙↑縺ｮ縺ｧ縲’rawData蛹匁悴謚懷・縲E
    private static string StagePrefabPath               { get { return string.Format( "{0}Stage/Stage{{0}}/", PrefabPath ); } }
    /// <summary>
    /// Rebuilt on every read. StagePrefabPath yields "Prefab/Stage/Stage{0}/", and because it is an
    /// argument, not the format string, its {0} survives: "Prefab/Stage/Stage{0}/BG".
    /// </summary>
    public static string StageBGPrefabPath              { get { return string.Format( "{0}BG", StagePrefabPath ); } }
    public static string StageGroundPrefabPath          { get { return string.Format( "{0}Ground", StagePrefabPath ); } }
    public static string StageBossPrefabPath            { get { return string.Format( "{0}Boss", StagePrefabPath ); } }
}
