/*
 * Chooses and displays the town's mayor. Start first builds possibleEntities from allEntities and
 * then restores the saved active mayor from that list, so the order of those calls matters.
 * Separately, selectedMayor is a browsing cursor over all entities that the UI pages through, and
 * SelectNewMayor promotes the browsed entity to active. Changing the active mayor saves its entity
 * ID, re-renders copies of its first child in the icon and physical slots, and refreshes every
 * building so the mayor's bonuses apply.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.Advertisements;

public class MayorManager : GameClass
{
    public GameEntity[] allEntities;
    public GameEntity activeMayor;
    public Transform mayorSlot;
    public Transform physicalSlot;
    public Transform allMayorSlot;
    private int selectedMayor;

    public List<GameEntity> possibleEntities = new List<GameEntity>();

    private void Start()
    {
        CreatePossibleEntitiesList();
        RestoreActiveMayor();
    }

    public int GetUnlockedEntityCount()
    {
        int total = 0;
        for(int i = 0; i < allEntities.Length; i++)
        {
            if(allEntities[i].IsEntityUnlocked())
            {
                total++;
            }
        }
        return total;
    }

    public int GetTotalEntityCount()
    {
        return allEntities.Length;
    }

    public void UpdateMayorIcon()
    {
        // Only the first child of each slot is destroyed. Unity defers that until the end of the
        // frame, so the old copy still exists while the new one is added.
        if(mayorSlot.transform.childCount > 0)
        {
            Destroy(mayorSlot.transform.GetChild(0).gameObject);
        }

        Transform child = Instantiate(activeMayor.transform.GetChild(0), new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        // Setting parent keeps the world position, so the local position and rotation are reset
        // afterwards to place the copy at the slot's origin.
        child.parent = mayorSlot;
        child.localPosition = new Vector3(0, 0, 0);
        child.localRotation = Quaternion.identity;

        if (physicalSlot.transform.childCount > 0)
        {
            Destroy(physicalSlot.transform.GetChild(0).gameObject);
        }

        Transform mayorModel = Instantiate(activeMayor.transform.GetChild(0), new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        mayorModel.parent = physicalSlot;
        mayorModel.localPosition = new Vector3(0, 0, 0);
        mayorModel.localRotation = Quaternion.identity;

        // A modifier of 0 keeps the cursor where it is and just re-renders the browse slot.
        UpdateSelectedMayor(0);
    }

    public void SelectNewMayor()
    {
        SetActiveMayor(GetAllMayorEntity());
    }

    public void SetActiveMayor(GameEntity newActiveMayor)
    {
        activeMayor = newActiveMayor;
        GetSaveManager().SaveData("ActiveMayor", (int)newActiveMayor.entityID);
        UpdateMayorIcon();
        GetBuildingManager().UpdateAllBuildings();
    }

    public MayorEntity GetActiveMayor()
    {
        return ((MayorEntity)activeMayor);
    }

    public void RestoreActiveMayor()
    {
        // Takes the last possible entity whose ID matches the save. If none matches and no mayor
        // is assigned, the first possible entity becomes active and is saved, which requires the
        // list to be non-empty.
        int savedMayorID = GetSaveManager().GetSaveData("ActiveMayor");

        for (int i = 0; i < possibleEntities.Count; i++)
        {
            if(savedMayorID == (int)possibleEntities[i].entityID)
            {
                this.activeMayor = possibleEntities[i];
            }
        }

        if(this.activeMayor == null)
        {
            SetActiveMayor(possibleEntities[0]);
        }
        else
        {
            UpdateMayorIcon();
            GetBuildingManager().UpdateAllBuildings();
        }
    }

    /// <summary>
    /// Patriotism, prize and cash-priced mayors are offered only once unlocked. Any other eligible
    /// mayor is offered, and unlocked here, on every start.
    /// </summary>
    private void CreatePossibleEntitiesList()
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
                else if (allEntities[i].costsCash)
                {
                    if (allEntities[i].IsEntityUnlocked())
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

    public MayorEntity GetAllMayorEntity()
    {
        return allEntities[selectedMayor].GetComponent<MayorEntity>();
    }

    /// <summary>
    /// Stepping past either end jumps to the other end instead of wrapping by remainder: with 5
    /// entities, 4 + 1 gives 0, 0 - 1 gives 4, and 4 + 2 also gives 0.
    /// </summary>
    public void UpdateSelectedMayor(int modifier)
    {
        if(selectedMayor + modifier >= allEntities.Length)
        {
            selectedMayor = 0;
        }
        else if (selectedMayor + modifier < 0)
        {
            selectedMayor = allEntities.Length - 1;
        }
        else
        {
            selectedMayor += modifier;
        }

        if (allMayorSlot.childCount > 0)
        {
            Destroy(allMayorSlot.GetChild(0).gameObject);
        }

        Transform child = Instantiate(allEntities[selectedMayor].transform.GetChild(0), new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        child.parent = allMayorSlot;
        child.localPosition = new Vector3(0, 0, 0);
        child.localRotation = Quaternion.identity;
    }
}
