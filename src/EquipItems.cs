using UnityEngine;

/// <summary>
/// This script simply demonstrates how to pass the item's ID to the InvEquipment script itself
/// and tell it to start wearing equipment by game item ID.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// With a null or empty list nothing is equipped, but the component is still removed below.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int itemLevel = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int ID = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(ID);

				if (baseItem != null)
				{
					// Random item quality, just to further demonstrate sample RPG item instantiation.
					InvGameItem newItem = new InvGameItem(ID, baseItem);
					// The integer Random.Range excludes its upper bound, so quality is 0 to 11.
					newItem.quality = (InvGameItem.Quality)Random.Range(0, itemLevel);
					newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel,baseItem.maxItemLevel);
					eq.Equip(newItem);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + ID);
				}
			}
		}

		// All done! This script is no longer needed
		Object.Destroy(this);
	}
}
