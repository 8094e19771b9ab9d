/*
 * Keeps the queue of locked entities that can be bought with flags and shows the first three as 3D
 * icons in three slot groups. The queue is built at start from the four entity managers. It keeps
 * only entries marked patriotism that are still locked, sorted by patriotismOrder. Buying slot n
 * unlocks that entity, hands it to its manager's possible entities, charges the flags and removes
 * it, so later entries shift up a slot. Icons are torn down before the list changes and rebuilt
 * after it, because slot i shows list entry i-1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PatriotismManager : GameClass {

	public Transform vehicleSlot1;
	public Transform personSlot1;
	public Transform buildingSlot1;
	
	public Transform vehicleSlot2;
	public Transform personSlot2;
	public Transform buildingSlot2;

	public Transform vehicleSlot3;
	public Transform personSlot3;
	public Transform buildingSlot3;

	/// <summary>
	/// Collects matches in manager order; within this class only the sorted copy below is read
	/// afterwards.
	/// </summary>
	public List<GameEntity> patriotismListUnsorted = new List<GameEntity>();
	public List<GameEntity> patriotismList = new List<GameEntity>();

	void Start()
	{
		BuildPrizeList();
		BuildIcons();
	}

	/// <summary>
	/// Slots are numbered from 1; a slot past the end of the list yields null, which the panel
	/// shows as a placeholder.
	/// </summary>
	public GameEntity GetPatriotismSlot(int slotNumber)
	{
		if(patriotismList.Count >= slotNumber)
		{
			return patriotismList[slotNumber-1];
		}
		return null;
	}

	public void BuildPrizeList()
	{

		BuildPrizeList(GetBuildingManager().allEntities);
		BuildPrizeList(GetPersonManager().allEntities);
		BuildPrizeList(GetVehicleManager().allEntities);
		BuildPrizeList(GetMayorManager().allEntities);

		// OrderBy is stable, so entries with equal patriotismOrder keep the building, person,
		// vehicle, mayor order they were added in.
		patriotismList = patriotismListUnsorted.OrderBy(o=>o.patriotismOrder).ToList();
	}

	public void BuildPrizeList(GameEntity[] newArray)
	{
		for(int i = 0; i < newArray.Length; i++)
		{
			if(newArray[i].patriotism && !newArray[i].IsEntityUnlocked())
			{
				patriotismListUnsorted.Add(newArray[i]);
			}
		}
	}

	public void PurchasePatriotismPrize(int slot)
	{
		if(patriotismList.Count >= slot)
		{
			if(GetGameManager().GetFlags() >= patriotismList[slot-1].GetPatriotismCost())
			{
				// Icons are removed while the list still matches the slots; after the removal
				// below, indexes 0 to 2 would point at different entities.
				DestroyProposedEntities();
				
				patriotismList[slot-1].UnlockEntity();

				switch(patriotismList[slot-1].entityType)
				{
				case EntityType.Building:
					GetBuildingManager().possibleEntities.Add(patriotismList[slot-1]);
					break;
				case EntityType.Mayor:
					GetMayorManager().possibleEntities.Add(patriotismList[slot-1]);
					break;
				case EntityType.Person:
					GetPersonManager().possibleEntities.Add(patriotismList[slot-1]);
					break;
				case EntityType.Vehicle:
					GetVehicleManager().possibleEntities.Add(patriotismList[slot-1]);
					break;
				}

				// Multiplying by -1 turns the cost into a deduction through the same AddFlags
				// call.
				GetGameManager().AddFlags(patriotismList[slot-1].GetPatriotismCost()*-1);

				patriotismList.Remove(patriotismList[slot-1]);

				// Rebuilds from the shortened list: after buying slot 1, the old slot 2 and 3
				// entries move into slots 1 and 2, and a fourth entry, if any, fills slot 3.
				BuildIcons();

				GetUIManager().patriotismUI.BuildPatriotismPanels();
			}
		}
	}

	public void DestroyProposedEntities()
	{
		if(patriotismList.Count >= 1)
		{
			DestroyProposedEntity(patriotismList[0], buildingSlot1, vehicleSlot1, personSlot1);
		}

		if(patriotismList.Count >= 2)
		{
			DestroyProposedEntity(patriotismList[1], buildingSlot2, vehicleSlot2, personSlot2);
		}

		if(patriotismList.Count >= 3)
		{
			DestroyProposedEntity(patriotismList[2], buildingSlot3, vehicleSlot3, personSlot3);
		}
	}

	public void DestroyProposedEntity(GameEntity entityToDestroy, Transform buildingSlot, Transform vehicleSlot, Transform personSlot)
	{
		// Destroy takes effect at the end of the frame, so a new icon parented in the same frame
		// becomes child 0 once the old one is gone.
		if(entityToDestroy != null && entityToDestroy.transform.childCount > 0)
		{
			Destroy(GetSlot(entityToDestroy, buildingSlot, vehicleSlot, personSlot).GetChild(0).gameObject);
		}
	}

	public void BuildIcons()
	{
		if(patriotismList.Count >= 1)
		{
			BuildIcon(patriotismList[0], buildingSlot1, vehicleSlot1, personSlot1);
		}
		if(patriotismList.Count >= 2)
		{
			BuildIcon(patriotismList[1], buildingSlot2, vehicleSlot2, personSlot2);
		}
		if(patriotismList.Count >= 3)
		{
			BuildIcon(patriotismList[2], buildingSlot3, vehicleSlot3, personSlot3);
		}
	}

	/// <summary>
	/// Mayors share the person slot; any other type, and a null entity, returns null.
	/// </summary>
	public Transform GetSlot(GameEntity entityToCheck, Transform buildingSlot, Transform vehicleSlot, Transform personSlot)
	{
		if(entityToCheck != null)
		{
			switch(entityToCheck.entityType)
			{
			case EntityType.Building:
				return buildingSlot;
			case EntityType.Vehicle:
				return vehicleSlot;
			case EntityType.Person:
				return personSlot;
			case EntityType.Mayor:
				return personSlot;
			}
		}
		
		return null;
	}
	
	public void BuildIcon(GameEntity proposedEntity, Transform buildingSlot, Transform vehicleSlot, Transform personSlot)
	{
		// Clones only the entity's first child, not the entity's own object with its components.
		Transform clonedEntity = Instantiate(proposedEntity.transform.GetChild(0), new Vector3(0, 0, 0), Quaternion.identity) as Transform;
		
		clonedEntity.parent = GetSlot(proposedEntity, buildingSlot, vehicleSlot, personSlot);
		
		// Stats entries keep the child's own local pose; every other type is placed by its
		// iconOffset and by iconRotation, which is read as Euler angles in degrees.
		if(proposedEntity.entityType == EntityType.Stats)
		{
			clonedEntity.localPosition = proposedEntity.transform.GetChild(0).localPosition;
			clonedEntity.localRotation = proposedEntity.transform.GetChild(0).localRotation;
		}
		else
		{
			clonedEntity.localPosition = proposedEntity.iconOffset;
			clonedEntity.localRotation = Quaternion.Euler(proposedEntity.iconRotation);
		}
	}
}
