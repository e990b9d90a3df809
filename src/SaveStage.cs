/*
 * Edits a stage layout in the scene. It spawns enemy and item-box prefabs under this object from
 * the stage's JSON file, and it writes their positions back to the same file. The public fields
 * serve as an editor form and also as the inputs of EnemyCreate and ItemCreate. LoadPattern fills
 * those fields once for each JSON entry and then calls the matching method. Spawned objects are
 * grouped under children named by their meter bucket, and each of these holds an "enemy" and an
 * "item" child. GetMeterParent finds or builds these groups and caches them.
 */
using UnityEngine;

using SimpleJSON;

using System.Collections.Generic;


public class SaveStage : BaseMonoBehaviour
{

    #region Field
    /// <summary>
    /// {0} is Application.dataPath and {1} is the Stage number, so Stage 3 gives
    /// .../Resources/Table/Stage/Stage3.json; Save and LoadPattern share this path.
    /// </summary>
    private const string basePath = "{0}/Resources/Table/Stage/Stage{1}.json";
    #endregion

    #region Property
    /// <summary>
    /// Maps a meter bucket to its group transform and is filled lazily by GetMeterParent.
    /// </summary>
    private Dictionary<int, Transform> m_MeterParent;
    [HideInInspector]
    public GameObject[] enemyObjects;
    public int Stage;

    string savePath;
    //Enemy
    public int StageLen;
    public string enemyName;
    public EnemyPatternType pattern;
    public bool isRight;
    public Vector3 EnemyCreatePos;

    [HideInInspector]
    public GameObject[] objectItem;
    public string[] m_strItemNames;

    public string objectName;
    public int hp;
    public string dropItem;
    public Vector3 itemCreatePos;
    #endregion

    #region SaveStage
    /// <summary>
    /// Writes the placed enemies and boxes back to the file LoadPattern reads, world x as SpawnPosX
    /// and world z as Meter.
    /// </summary>
    public void Save()
    {
        List<object> spawn = new List<object>();
        foreach (EnemySetState e in GetComponentsInChildren<EnemySetState>())
        {
            Vector3 pos = e.transform.position;
            // These property names must match the keys LoadPattern reads, including the lowercase
            // isRight here and the top-level item key below.
            spawn.Add(new { CharacterName = e.name, SpawnPosX = pos.x, Meter = pos.z, isRight = e.IsRight, Pattern = e.EnemyPattern.ToString() });
        }

        List<object> item = new List<object>();
        foreach (ItemBoxSetState b in GetComponentsInChildren<ItemBoxSetState>())
        {
            Vector3 pos = b.transform.position;
            item.Add(new { SpawnPosX = pos.x, Meter = pos.z, HP = b.HP, DropItem = b.item });
        }

        savePath = string.Format(basePath, Application.dataPath, Stage);
        System.IO.File.WriteAllText(savePath, System.Text.Json.JsonSerializer.Serialize(new { Len = StageLen, Spawn = spawn, item = item }));
    }

    public void EnemyCreate()
    {

        for (int i = 0; i < enemyObjects.Length; ++i)
        {

            GameObject prefab = enemyObjects[i];

            // Only the first prefab whose name contains enemyName is spawned, because of the break
            // below; a match without EnemySetState is skipped and the search goes on.
            if (prefab.name.Contains(enemyName))
            {
                GameObject instance = Utility.InstantiateObject<GameObject>(prefab);

                EnemySetState enemy = instance.GetComponent<EnemySetState>();
                if (enemy == null)
                    continue;

                enemy.transform.localPosition = EnemyCreatePos;
                enemy.IsRight = isRight;
                enemy.EnemyPattern = pattern;


                // The cast applies to z before the integer division, so z = 2350.7 becomes 2350,
                // then 2, then bucket 2000; any z between -1000 and 1000 lands in bucket 0.
                // Setting parent through this property keeps the world pose set above.
                enemy.transform.parent = GetMeterParent((int)EnemyCreatePos.z / 1000 * 1000,true);
                break;
            }
        }
    }
    public void ItemCreate()
    {

        for (int i = 0; i < objectItem.Length; ++i)
        {

            GameObject prefab = objectItem[i];

            // There is no break here, so every prefab whose name contains objectName spawns a box;
            // an instance without ItemBoxSetState ends the whole loop.
            if (prefab.name.Contains(objectName))
            {
                GameObject instance = Utility.InstantiateObject<GameObject>(prefab);

                ItemBoxSetState itemBox = instance.GetComponent<ItemBoxSetState>();

                if (itemBox == null)
                    return;

                itemBox.HP = hp;
                itemBox.item = dropItem;
                itemBox.transform.localPosition = itemCreatePos;
                itemBox.transform.parent = GetMeterParent((int)itemCreatePos.z / 1000 * 1000);
            }
        }
    }

    public void LoadPattern()
    {
        // Existing enemies and boxes are removed first so that reloading the file does not
        // duplicate them.
        EnemySetState[] enemyObjs = GetComponentsInChildren<EnemySetState>();
        for (int i = 0; i < enemyObjs.Length; ++i)
        {
            DestroyImmediate(enemyObjs[i].gameObject, true);
        }


        ItemBoxSetState[] objItems = GetComponentsInChildren<ItemBoxSetState>();
        for (int i = 0; i < objItems.Length; ++i)
        {
            DestroyImmediate(objItems[i].gameObject, true);
        }


        string path = string.Format(basePath, Application.dataPath, Stage);
        string jsonText = System.IO.File.ReadAllText(path, System.Text.Encoding.UTF8);
        JSONNode jsonNode = JSON.Parse(jsonText);

        StageLen = jsonNode["Len"].AsInt;

        JSONNode jnode = jsonNode["Spawn"];
        for (int i = 0; i < jnode.Count; ++i)
        {
            JSONNode JSpawn = jnode[i];
            // These fields are the inputs EnemyCreate reads, so all of them must be set before the
            // call; y of the position is always 0.
            enemyName = JSpawn["CharacterName"].Value;

            float pos_x = JSpawn["SpawnPosX"].AsFloat;
            float meter = JSpawn["Meter"].AsFloat;

            EnemyCreatePos = Vector3.right * pos_x + Vector3.forward * meter;

            isRight = JSpawn["isRight"].AsBool;
            pattern = Utility.ConvertEnum<EnemyPatternType>(JSpawn["Pattern"].Value);

            EnemyCreate();

        }


        // Boxes follow the same pattern, read from the lowercase item key that Save writes.
        jnode = jsonNode["item"];
        for (int i = 0; i < jnode.Count; ++i)
        {
            JSONNode JItem = jnode[i];

            float pos_x = JItem["SpawnPosX"].AsFloat;
            float meter = JItem["Meter"].AsFloat;

            itemCreatePos = Vector3.right * pos_x + Vector3.forward * meter;
            hp = JItem["HP"].AsInt;

            dropItem = JItem["DropItem"].Value;

            ItemCreate();

        }
    }
    #endregion


    private Transform GetMeterParent(int meter ,bool isEnemy = false)
    {
        if (m_MeterParent == null)
            m_MeterParent = new Dictionary<int, Transform>();

        // The == null test also catches a cached group that Unity has since destroyed, so that
        // group is looked up by name or rebuilt.
        if (!m_MeterParent.ContainsKey(meter) || m_MeterParent[meter] == null)
        {
            Transform parent = transform.FindChild(meter.ToString());
            if (parent == null)
            {
                var parentGameObject = new GameObject(meter.ToString());

                GameObject itemParent = new GameObject("item");
                GameObject enemyParent = new GameObject("enemy");

                parent = parentGameObject.transform;
                parent.parent = transform;

                itemParent.transform.parent = parent;
                enemyParent.transform.parent = parent;
            }
            m_MeterParent[meter] = parent;
        }

        // If a group found by name has no child with the requested name, Find returns null.
        return m_MeterParent[meter].Find(isEnemy ? "enemy" : "item");
    }

}
