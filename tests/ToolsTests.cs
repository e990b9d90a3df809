/*
 * Tests two tools outside the login flow: SaveStage, which turns a stage table into scene objects
 * and writes them back, and the inventory components EquipItems, InvEquipment and the UI item
 * slots. Each test resets EngineLoop and builds its GameObjects by hand. Prefab and Slot supply
 * minimal objects carrying only the components the tools look for.
 */
using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class ToolsTests
{
	[Fact]
	public void SaveStageWritesAMovedEnemyBackToTheTable()
	{
		EngineLoop.Reset();
		string shipped = Path.Combine(Application.dataPath, "Resources/Table/Stage/Stage1.json");
		string data = Path.Combine(Path.GetTempPath(), "stage-tool-" + Guid.NewGuid());
		string table = Path.Combine(data, "Resources/Table/Stage/Stage1.json");
		Directory.CreateDirectory(Path.GetDirectoryName(table));
		File.Copy(shipped, table);
		// The shipped table is copied into a unique temporary directory and GAME_DATA_PATH points
		// there, so Save rewrites the copy and not the shipped file.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		try
		{
			EngineLoop.Reset();
			JSONNode before = JSON.Parse(File.ReadAllText(table));
			SaveStage tool = new GameObject("StageTool").AddComponent<SaveStage>();
			tool.Stage = 1;
			tool.objectName = "Box";
			tool.objectItem = new[] { Prefab("Box", typeof(ItemBoxSetState)) };
			// One marker prefab is built for each distinct CharacterName in the table's Spawn
			// list, so every spawn can be given a prefab.
			tool.enemyObjects = Enumerable.Range(0, before["Spawn"].Count).Select(i => before["Spawn"][i]["CharacterName"].Value)
				.Distinct().OrderBy(n => n.Length).Select(n => Prefab(n, typeof(EnemySetState))).ToArray();

			tool.LoadPattern();
			EnemySetState moved = tool.GetComponentsInChildren<EnemySetState>()[0];
			// Moving the first enemy and then saving and reloading checks that its edited position
			// survives a full round trip through the file.
			moved.transform.position = new Vector3(2.5f, 0, 4321);
			tool.Save();
			tool.LoadPattern();

			JSONNode after = JSON.Parse(File.ReadAllText(table));
			Assert.Equal(before["Len"].AsInt, after["Len"].AsInt);
			Assert.Equal(before["Spawn"].Count, tool.GetComponentsInChildren<EnemySetState>().Length);
			Assert.Equal(before["item"].Count, tool.GetComponentsInChildren<ItemBoxSetState>().Length);
			EnemySetState back = tool.GetComponentsInChildren<EnemySetState>().Single(e => e.transform.position == new Vector3(2.5f, 0, 4321));
			// The reloaded enemy at z 4321 sits under a grandparent named 4000, so its grouping
			// follows the saved position.
			Assert.Equal("4000", back.transform.parent.parent.name);
			Assert.Equal(moved.name, back.name);
			Assert.Equal(moved.EnemyPattern, back.EnemyPattern);
			Assert.Equal(moved.IsRight, back.IsRight);
		}
		finally
		{
			// The variable is cleared and the directory deleted even if an assertion fails, so
			// later tests read the shipped data again.
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
			EngineLoop.Reset();
			Directory.Delete(data, true);
		}
	}

	static GameObject Prefab(string name, Type marker)
	{
		GameObject prefab = new GameObject(name);
		prefab.AddComponent(marker);
		return prefab;
	}

	[Fact]
	public void EquipItemsEquipsItsItemsAtStartAndTheSlotsShowThem()
	{
		EngineLoop.Reset();
		InvDatabase db = new GameObject("Items").AddComponent<InvDatabase>();
		db.items.Add(new InvBaseItem { id = 7, name = "Sword", slot = InvBaseItem.Slot.Weapon, attachment = new GameObject("SwordModel") });
		db.items.Add(new InvBaseItem { id = 9, name = "Buckler", slot = InvBaseItem.Slot.Shield });
		GameObject hero = new GameObject("Hero");
		InvEquipment equipment = hero.AddComponent<InvEquipment>();
		InvAttachmentPoint hand = new GameObject("Hand").AddComponent<InvAttachmentPoint>();
		hand.slot = InvBaseItem.Slot.Weapon;
		hand.transform.parent = hero.transform;
		hero.AddComponent<EquipItems>().itemIDs = new[] { 7, 9 };
		UIEquipmentSlot weaponSlot = Slot<UIEquipmentSlot>("WeaponSlot");
		weaponSlot.equipment = equipment;
		weaponSlot.slot = InvBaseItem.Slot.Weapon;
		UIStorageSlot bagSlot = Slot<UIStorageSlot>("BagSlot");
		bagSlot.storage = new GameObject("Bag").AddComponent<UIItemStorage>();
		bagSlot.slot = 2;

		// After one frame, EquipItems has equipped both ids and removed itself, and the sword's
		// attachment is placed under the matching Weapon point.
		EngineLoop.Frame();
		Assert.Null(hero.GetComponent<EquipItems>());
		Assert.Equal("Buckler", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		Assert.Equal("Sword", weaponSlot.label.text);
		Assert.Equal(1, hand.transform.childCount);

		// Clicking the weapon slot and then the bag slot moves the sword into storage, which
		// empties the slot label and the hand.
		weaponSlot.SendMessage("OnClick");
		bagSlot.SendMessage("OnClick");
		EngineLoop.Frame();
		Assert.Equal("", weaponSlot.label.text);
		Assert.Equal("Sword", bagSlot.label.text);
		Assert.Equal(0, hand.transform.childCount);
	}

	static T Slot<T>(string name) where T : UIItemSlot
	{
		GameObject go = new GameObject(name);
		T slot = go.AddComponent<T>();
		slot.label = go.AddComponent<UILabel>();
		return slot;
	}
}
