/*
 * Tracks one category of game entity: which entities are eligible, three randomly proposed
 * candidates shown in slots, and those the player has placed, persisting all of it through save
 * keys built from identifier. InitializeManager builds the eligible list, restores saved
 * proposals, draws new ones if needed and replays saved placements. PlaceEntity buys a proposed
 * slot, then discards and redraws all three proposals. A subclass supplies PlaceGameEntity, which
 * creates the placed instance; the placement cap grows with a purchased max level, and the
 * remaining getters sum per-entity bonuses over placedEntities.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Prime31;

public class EntityManager : GameClass
{
	/// <summary>
	/// Every entity of this category; proposals and restored placements are looked up here by
	/// entityID.
	/// </summary>
	public GameEntity[] allEntities;
	public EntityType entityType;
	/// <summary>
	/// Eligible entities filled by CreatePossibleEntitiesList; proposals are drawn only from this
	/// list.
	/// </summary>
	public List<GameEntity> possibleEntities = new List<GameEntity>();
	public List<GameEntity> placedEntities = new List<GameEntity>();
	/// <summary>
	/// Current offers for slots 1 to 3, where null means the slot has nothing to offer. Their IDs
	/// persist under "Proposed" + identifier + slot number.
	/// </summary>
	public GameEntity proposedEntity1;
	public GameEntity proposedEntity2;
	public GameEntity proposedEntity3;
	public string identifier;
	public Transform slot1;
	public Transform slot2;
	public Transform slot3;
	/// <summary>
	/// Indexed by the current max level to price the next level, so it needs an entry for every
	/// level reachable before IsMaxMaxed turns true.
	/// </summary>
	public int[] maxCost;
	/// <summary>
	/// Ceiling for GetMaxNumberOfEntities; once the cap reaches it, the max level can no longer be
	/// bought.
	/// </summary>
	public int maxNumber;
	/// <summary>
	/// When false, slot icons are neither created nor destroyed, though the proposal fields and
	/// save keys still change.
	/// </summary>
	public bool useProposed = true;

	public virtual bool IsMaxNumberOfEntities() 
	{
		if(GetTotalPlacedCount() >= GetMaxNumberOfEntities())
		{
			return true;
		}
		return false;
	}
	
	public int GetMaxCost()
	{
		return maxCost[GetMaxLevel ()];
	}

	public bool IsMaxMaxed() 
	{
		if(GetMaxNumberOfEntities() >= maxNumber)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Cap is (max level + 5) * 2 plus the level manager's bonus for this type; with level 0 and a
	/// bonus of 3 that is 10 + 3 = 13.
	/// </summary>
	public int GetMaxNumberOfEntities()
	{
		return (GetMaxLevelOffset() * 2) + GetLevelManager().GetTotalIncreaseMax(entityType);
	}
	
	public string GetNextMaxModifier()
	{
		if(IsMaxMaxed())
		{
			return "Max";
		}
		// Previews the cap one level up: with level 0 and bonus 3 this gives 6 * 2 + 3 = 15.
		return (((GetMaxLevelOffset()+1) * 2) + GetLevelManager().GetTotalIncreaseMax(entityType)).ToString("N0");
	}
	
	public int GetMaxLevelOffset()
	{
		return GetMaxLevel() + 5;
	}
	
	public int GetMaxLevel()
	{
		return GetSaveManager().GetSaveData(identifier + "MaxLevel");
	}
	
	/// <summary>
	/// Spends GCash for one more max level and stores it; without enough GCash it opens the
	/// purchase screen instead, and at the ceiling it does nothing.
	/// </summary>
	public void IncreaseMaxLevel()
	{
		if(IsMaxMaxed())
		{
			return;
		}
		if(GetGameManager().GetGCash() >= GetMaxCost())
		{
			GetGameManager().AddGCash(GetMaxCost() * -1);
			GetSaveManager().SaveData(identifier + "MaxLevel", GetMaxLevel() + 1);
		}
		else
		{
			GetUIManager().OpenMTXUI(0);
		}
	}
	
	public int GetUnlockedEntityCount()
	{
		int amountToReturn = 0;
		for(int i = 0; i < allEntities.Length; i++)
		{
			if(allEntities[i].IsEntityUnlocked())
			{
				amountToReturn++;
			}
		}
		return amountToReturn;
	}
	
	public int GetTotalEntityCount()
	{
		return allEntities.Length;
	}
	
	/// <summary>
	/// Proposals are dropped first so their icons and save keys clear; OnReset runs after placed
	/// entities are gone and before the redraw, so the new proposals are drawn with no last-placed
	/// exclusion.
	/// </summary>
	public void ResetManager()
	{
		DestroyProposedEntities();
		for (int i = 0; i < placedEntities.Count; i++) 
		{
			placedEntities[i].ResetEntity();
			Destroy(placedEntities[i].gameObject);
		}
		placedEntities.Clear ();
		OnReset ();
		CreateProposedEntities();
	}
	
	public virtual void OnReset() {}
	
	public int GetTotalPlacedCount()
	{
		return placedEntities.Count;
	}

	/// <summary>
	/// Requires at least one placed entity; an empty list throws.
	/// </summary>
	public GameEntity GetLastEntity()
	{
		return placedEntities[placedEntities.Count-1];
	}
	
	/// <summary>
	/// Order matters: restoring proposals matches saved IDs against possibleEntities, and
	/// CreateProposedEntities returns early when all three were restored, so saved offers survive a
	/// reload.
	/// </summary>
	public void InitializeManager()
	{
		CreatePossibleEntitiesList();
		RestoreProposedEntities();
		CreateProposedEntities();
		RestorePlacedEntities();
	}
	
	/// <summary>
	/// Adds every entity marked possibleEntity; patriotism, prize and cash entities only if already
	/// unlocked, while any other kind is added and unlocked at once.
	/// </summary>
	void CreatePossibleEntitiesList()
	{
		for(int i = 0; i < allEntities.Length; i++)
		{
			if(allEntities[i].possibleEntity)
			{
				if(allEntities[i].patriotism)
				{
					if(allEntities[i].IsEntityUnlocked())
					{
						possibleEntities.Add(allEntities[i]);
					}
				}
				else if(allEntities[i].prize)
				{
					if(allEntities[i].IsEntityUnlocked())
					{
						possibleEntities.Add(allEntities[i]);
					}
				}
				else if(allEntities[i].costsCash)
				{
					if(allEntities[i].IsEntityUnlocked())
					{
						possibleEntities.Add(allEntities[i]);
					}
				}
				else
				{
					possibleEntities.Add(allEntities[i]);
					allEntities[i].UnlockEntity();
				}
			}
		}
	}
	
	void RestoreProposedEntities()
	{
		for(int i = 0; i < possibleEntities.Count; i++)
		{
			// Each saved slot ID is compared with every eligible entity; a slot whose ID matches
			// none keeps its previous value.
			if(GetGameManager().GetSaveManager().GetSaveData("Proposed" + identifier + "1") == (int)possibleEntities[i].entityID)
			{
				proposedEntity1 = possibleEntities[i];
			}
			if(GetGameManager().GetSaveManager().GetSaveData("Proposed" + identifier + "2") == (int)possibleEntities[i].entityID)
			{
				proposedEntity2 = possibleEntities[i];
			}
			if(GetGameManager().GetSaveManager().GetSaveData("Proposed" + identifier + "3") == (int)possibleEntities[i].entityID)
			{
				proposedEntity3 = possibleEntities[i];
			}
		}
		BuildIcons();
	}
	
	public void RestorePlacedEntities()
	{
		// Saved placements use keys identifier + 1 + "ID", identifier + 2 + "ID" and so on; the
		// scan stops at the first key holding 0, and each stored ID is replayed in order through
		// PlaceThisEntity.
		for(int i = 1; GetGameManager().GetSaveManager().GetSaveData(identifier + i + "ID") != 0; i++)
		{
			for(int j = 0; j < allEntities.Length; j ++)
			{
				if(GetGameManager().GetSaveManager().GetSaveData(identifier + i + "ID") == (int)allEntities[j].entityID)
				{
					PlaceThisEntity(allEntities[j]);
				}
			}
		}
	}
	
	/// <summary>
	/// Checks dollars against the cost at the entity's own entityNumber and calls PlaceGameEntity
	/// directly, without deducting dollars or saving the entity as PlaceEntity does.
	/// </summary>
	public void BuyEntity(GameEntity gameEntityToPlace)
	{
		if(GetLevelManager().GetDollars() >= gameEntityToPlace.GetCost(gameEntityToPlace.entityNumber))
		{
			PlaceGameEntity(gameEntityToPlace);
		}
	}

	public int CountNumberOfEntities(GameEntity entityToCheck)
	{
		int amountToReturn = 0;
		for(int i = 0; i < placedEntities.Count; i++)
		{
			if(placedEntities[i].entityID == entityToCheck.entityID)
			{
				amountToReturn++;
			}
		}
		return amountToReturn;
	}
	
	/// <summary>
	/// Weighted draw: each entity weighs (maxAmount + 4) * 100 * (1 + increase chance / 100),
	/// truncated to int. For weights 900 and 500, val falls in 0..1399; values below 900 pick the
	/// first entity, the rest the second. An empty list yields null.
	/// </summary>
	public GameEntity GetRandomGameEntity(List<GameEntity> listToCheck)
	{
		//First calculate a remaining sum
		int remaining_sum = 0;
		for(int i = 0; i < listToCheck.Count; i++)
		{
			remaining_sum += (int)((listToCheck[i].maxAmount + 4) * 100 * (1 + (GetLevelManager().GetTotalIncreaseChance(listToCheck[i].entityClass) / 100f)));
		}
		
		//Now generate a random number between 0 and that remainingsum
		int val = UnityEngine.Random.Range(0, remaining_sum);
		int sum = 0;
		
		for(int i = 0; i < listToCheck.Count; i++)
		{
			//Add this value
			sum += (int)((listToCheck[i].maxAmount + 4) * 100 * (1 + (GetLevelManager().GetTotalIncreaseChance(listToCheck[i].entityClass) / 100f)));
			if(val < sum)
			{
				return listToCheck[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds candidates from possibleEntities, dropping any entity already at its maxAmount and,
	/// once something is placed, any entity with the same ID as the last placed one so it is not
	/// offered twice in a row.
	/// </summary>
	public List<GameEntity> CreateModifiedList(List<GameEntity> listToModify)
	{
		List<GameEntity> listToReturn = new List<GameEntity>();
		for(int i = 0; i < possibleEntities.Count; i++)
		{
			if(placedEntities.Count > 0)
			{
				if(possibleEntities[i].entityID != placedEntities[placedEntities.Count - 1].entityID && CountNumberOfEntities(possibleEntities[i]) < possibleEntities[i].maxAmount)
				{
					listToReturn.Add(possibleEntities[i]);
				}
			}
			else
			{
				if(CountNumberOfEntities(possibleEntities[i]) < possibleEntities[i].maxAmount)
				{
					listToReturn.Add(possibleEntities[i]);
				}
			}
		}
		return listToReturn;
	}
	
	public void CreateProposedEntities()
	{
		bool cantCreateIcon = false;
		// A saved 999 in any slot means an earlier draw came up short, so a fresh draw is forced
		// even if the fields are set; otherwise three set fields mean nothing needs drawing.
		if(GetGameManager().GetSaveManager().GetSaveData("Proposed" + identifier + "1") == 999 || GetGameManager().GetSaveManager().GetSaveData("Proposed" + identifier + "2") == 999 || GetGameManager().GetSaveManager().GetSaveData("Proposed" + identifier + "3") == 999)
		{
			cantCreateIcon = false;
		}
		else if(this.proposedEntity1 != null && this.proposedEntity2 != null && this.proposedEntity3 != null)
		{
			return;
		}
		List<GameEntity> candidates = CreateModifiedList(possibleEntities);
		// Each pick is removed before the next draw so the three offers are distinct; with fewer
		// than three candidates the later draws return null.
		GameEntity proposedEntity1 = GetRandomGameEntity(candidates);
		candidates.Remove(proposedEntity1);
		GameEntity proposedEntity2 = GetRandomGameEntity(candidates);
		candidates.Remove(proposedEntity2);
		GameEntity proposedEntity3 = GetRandomGameEntity(candidates);
		candidates.Remove(proposedEntity3);
		List<GameEntity> listToCheck = new List<GameEntity>();
		listToCheck.Add(proposedEntity1);
		listToCheck.Add(proposedEntity2);
		listToCheck.Add(proposedEntity3);
		
		for(int i = 0; i < listToCheck.Count; i++)
		{
			if(listToCheck[i] == null)
			{
				cantCreateIcon = true;
			}
		}
		if(!cantCreateIcon)
		{
			// Offers are sorted by ascending cost, so slot 1 holds the cheapest.
			List<GameEntity> proposedList = listToCheck.OrderBy(o => o.GetCost(placedEntities.Count-1)).ToList();
			this.proposedEntity1 = proposedList[0];
			this.proposedEntity2 = proposedList[1];
			this.proposedEntity3 = proposedList[2];
			
			// Only during tutorial step 0 is the tutorial manager told about new offers.
			if(GetTutorialManager().GetTutorialStep() == 0)
			{
				switch(entityType)
				{
				case EntityType.Building:
					GetTutorialManager().UpdateProposedBuildings();
					break;
				case EntityType.Vehicle:
					GetTutorialManager().UpdateProposedVehicles();
					break;
				case EntityType.Person:
					GetTutorialManager().UpdateProposedPeople();
					break;
				}
			}
			GetGameManager().GetSaveManager().SaveData("Proposed" + identifier + "1",(int)this.proposedEntity1.entityID);
			GetGameManager().GetSaveManager().SaveData("Proposed" + identifier + "2",(int)this.proposedEntity2.entityID);
			GetGameManager().GetSaveManager().SaveData("Proposed" + identifier + "3",(int)this.proposedEntity3.entityID);
			BuildIcons();
		}
		else
		{
			// With fewer than three offers the fields are left untouched, no icons are built, and
			// 999 goes into every slot key to force a redraw on the next call.
			GetGameManager().GetSaveManager().SaveData("Proposed" + identifier + "1",999);
			GetGameManager().GetSaveManager().SaveData("Proposed" + identifier + "2",999);
			GetGameManager().GetSaveManager().SaveData("Proposed" + identifier + "3",999);
		}
	}
	
	public bool NoProposedIcons()
	{
		if(proposedEntity1 == null)
		{
			return true;
		}
		if(proposedEntity2 == null)
		{
			return true;
		}
		if(proposedEntity3 == null)
		{
			return true;
		}
		return false;
	}

	public void BuildIcons()
	{
		if(proposedEntity1 != null)
		{
			BuildIcon(proposedEntity1, slot1);
		}
		if(proposedEntity2 != null)
		{
			BuildIcon(proposedEntity2, slot2);
		}
		if(proposedEntity3 != null)
		{
			BuildIcon(proposedEntity3, slot3);
		}
	}
	
	public void BuildIcon(GameEntity proposedEntity, Transform slot)
	{
		if(useProposed)
		{
			// Clones the entity's first child as the slot icon; it is parented to the slot after
			// spawning, so iconOffset and iconRotation apply in slot-local space.
			Transform entityIcon = (Transform)Instantiate(proposedEntity.transform.GetChild (0), new Vector3 (0,0,0), Quaternion.identity);
			entityIcon.parent = slot;
			entityIcon.localPosition = proposedEntity.iconOffset;
			entityIcon.localRotation = Quaternion.Euler(proposedEntity.iconRotation);
		}
	}
	
	/// <summary>
	/// Destroys only the slot's first child; the ref parameter clears the caller's field whether or
	/// not an icon was removed.
	/// </summary>
	public void DestroyProposedEntity(Transform slot, ref GameEntity entityToDestroy)
	{
		if(useProposed)
		{
			if(slot != null)
			{
				if(slot.childCount > 0)
				{
					Destroy(slot.GetChild(0).gameObject);
				}
			}
		}
		entityToDestroy = null;
	}
	
	public void DestroyProposedEntities()
	{
		DestroyProposedEntity(slot1, ref this.proposedEntity1);
		DestroyProposedEntity(slot2, ref this.proposedEntity2);
		DestroyProposedEntity(slot3, ref this.proposedEntity3);
		// Zeroing the save keys, rather than writing 999, lets CreateProposedEntities draw
		// normally next time.
		GetGameManager().GetSaveManager().SaveData("Proposed" + identifier + "1",0);
		GetGameManager().GetSaveManager().SaveData("Proposed" + identifier + "2",0);
		GetGameManager().GetSaveManager().SaveData("Proposed" + identifier + "3",0);
	}

	/// <summary>
	/// slotNo 1 to 3 selects an offer; any other value, an empty slot or a full cap returns without
	/// refreshing the UI. Past those checks, the refresh at the end runs whether or not the
	/// purchase succeeded.
	/// </summary>
	public void PlaceEntity(int slotNo)
	{
		GameEntity entityToPlace = null;
		switch(slotNo)
		{
		case 1: 
			entityToPlace = proposedEntity1;
			break;
		case 2: 
			entityToPlace = proposedEntity2;
			break;
		case 3: 
			entityToPlace = proposedEntity3;
			break;
		}
		
		if(entityToPlace == null)
		{
			return;
		}
		
		if(IsMaxNumberOfEntities())
		{
			return;
		}

		if(GetLevelManager().GetDollars() >= entityToPlace.GetCost(placedEntities.Count))
		{

			GetTutorialManager().CheckTutorialSubStep(6);
			GetTutorialManager().CheckTutorialSubStep(10);
			GetTutorialManager().CheckTutorialSubStep(12);

			if(entityType == EntityType.Building)
			{
				GetFlurryManager().LogBuildingPlaced(placedEntities.Count);

				// These thresholds compare the count before this placement, so the check at 4
				// first fires when the fifth building is bought.
				if(placedEntities.Count >= 4)
				{
					GetTutorialManager().CheckTutorialSubStep(14);
				}

				if(placedEntities.Count >= 6)
				{
					GetTutorialManager().CheckTutorialSubStep(17);
				}

				if(placedEntities.Count >= 8)
				{
					GetTutorialManager().CheckTutorialSubStep(23);
				}

				if(placedEntities.Count >= 10)
				{
					GetTutorialManager().CheckTutorialSubStep(27);
				}
			}
			
			GetLevelManager().AddDollars(entityToPlace.GetCost(placedEntities.Count) * -1);
			GetLevelManager().SaveDollars();
			PlaceThisEntity(entityToPlace);
			// Proposals are destroyed before redrawing because CreateProposedEntities returns
			// early while all three fields are still set.
			DestroyProposedEntities();
			CreateProposedEntities();
			GetLevelManager().CalculateStreetValue();
		}
		else
		{
			// When unaffordable, the purchase screen opens only if the tutorial manager allows
			// earning cash.
			if(GetTutorialManager().CanEarnCash())
			{
				GetUIManager().OpenMTXUI(2);
			}
		}
		GetGameManager().ExitEntitySelectMode();
		GetUIManager().coreUI.UpdatePanel();
		GetUIManager().buildUI.UpdatePanel();
		GetBuildingManager().UpdateAllBuildings();
		GetUIManager().coreUI.UpdateDollars();
	}
	
	/// <summary>
	/// Relies on an override of PlaceGameEntity returning the new instance, which is numbered with
	/// placedEntities.Count as read after that call and then saved.
	/// </summary>
	void PlaceThisEntity(GameEntity entityToPlace)
	{
		GameEntity entityPlaced = PlaceGameEntity(entityToPlace);
		entityPlaced.SetEntityNumber(placedEntities.Count);
		entityPlaced.SaveEntity();
	}
	
	public virtual GameEntity PlaceGameEntity(GameEntity gameEntityToPlace)
	{
		return null;
	}

	/// <summary>
	/// This and the following getters each sum one per-entity value across placedEntities; an empty
	/// list gives 0.
	/// </summary>
	public float GetHappiness()
	{
		float happinessToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				happinessToReturn += placedEntities[i].GetBonusHappiness();
			}
		}
		return happinessToReturn;
	}
	
	public float GetBonusPerSecValue()
	{
		float valueToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				valueToReturn += placedEntities[i].GetBonusPerSecValue();
			}
		}
		return valueToReturn;
	}
	
	public float GetBonusTapValue()
	{
		float valueToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				valueToReturn += placedEntities[i].GetBonusTapValue();
			}
		}
		return valueToReturn;
	}
	
	public float GetBonusStreetValue()
	{
		float valueToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				valueToReturn += placedEntities[i].GetBonusStreetValue();
			}
		}
		return valueToReturn;
	}
	
	public float GetStatBonus(EntityClass statBonus)
	{
		float valueToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				valueToReturn += placedEntities[i].GetBonusStatBonus(statBonus);
			}
		}
		return valueToReturn;
	}
	
	public float GetIncreaseChance(EntityClass classToCheck)
	{
		float valueToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				valueToReturn += placedEntities[i].GetIncreaseChance(classToCheck);
			}
		}
		return valueToReturn;
	}
	
	public float GetReduceCostByType(EntityType typeToCheck)
	{
		float valueToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				valueToReturn += placedEntities[i].GetReduceCostByType(typeToCheck);
			}
		}
		return valueToReturn;
	}
	
	public float GetReduceCostByClass(EntityClass classToCheck)
	{
		float valueToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				valueToReturn += placedEntities[i].GetReduceCostByClass(classToCheck);
			}
		}
		return valueToReturn;
	}
	
	public int GetBonusFlags()
	{
		int flagsToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				flagsToReturn += placedEntities[i].GetBonusFlag();
			}
		}
		return flagsToReturn;
	}
	
	public int GetBonusCash()
	{
		int cashToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				cashToReturn += placedEntities[i].GetAddCash();
			}
		}
		return cashToReturn;
	}
	
	public int GetIncreaseMax(EntityType typeToCheck)
	{
		int amountToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i ++)
			{
				amountToReturn += placedEntities[i].GetIncreaseMax(typeToCheck);
			}
		}
		return amountToReturn;
	}
	
	public float GetBuildingSpecificBonus(EntityID specificBuilding)
	{
		float valueToReturn = 0;
		if(placedEntities.Count > 0)
		{
			for(int i = 0; i < placedEntities.Count; i++)
			{
				valueToReturn += placedEntities[i].GetBuildingSpecficBonus(specificBuilding);
			}
		}
		return valueToReturn;
	}
	
	/// <summary>
	/// Returns the first entity in allEntities with the given ID, or null when none matches.
	/// </summary>
	public GameEntity GetSpecificEntityFromID(EntityID entityIDToCheck)
	{
		if(allEntities.Length > 0)
		{
			for(int i = 0; i < allEntities.Length; i++)
			{
				if(allEntities[i].entityID == entityIDToCheck)
				{
					return allEntities[i];
				}
			}
		}
		return null;
	}
}
