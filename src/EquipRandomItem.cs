using UnityEngine;

/// <summary>
/// This script is attached to the "Buy Item" button it picks a random armor item and randomizes the quality and minItemLevel
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;  // Player's equipment to equip the item onto

	void OnClick()
	{
		// This component is useless unless it's tied to the player
		if (equipment == null) return;

		// Armor items are in database #0
		var items = InvDatabase.list[0].items;

		// An empty database 0 would make Random.Range return 0 and the index below would fail.
		if (items.Count == 0) return;

		int itemLevel = 12;

		// Choose a random item from our items list
		int random = Random.Range(0, items.Count);
		InvBaseItem newItem = items[random];

		// Item level and quality are random
		InvGameItem equipItem = new InvGameItem(random, newItem);
		// Quality falls in 0 to 11, because the upper bound is exclusive.
		equipItem.quality = (InvGameItem.Quality)Random.Range(0, itemLevel);
		equipItem.itemLevel = NGUITools.RandomRange(newItem.minItemLevel, newItem.maxItemLevel);

		// Add the new item directly to the player's equipment
		equipment.Equip(equipItem);
	}
}
