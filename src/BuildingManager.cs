/*
 * Keeps the row of placed buildings. It places them left to right, tracks which slot the camera is
 * on, and repeats moves while a move button is held. buildingPosition indexes placedEntities; a
 * value equal to the count means the empty build site after the last building. Each placement
 * moves the build-site marker and may add a background. Each move aims the camera, refreshes the
 * display copy of the active building and updates three UI panels.
 */
using System.Collections;
using UnityEngine;

public class BuildingManager : EntityManager
{
    public Transform    activeBuildingSlot;
    public BuildingEntity townHall;
    public BuildingEntity civilService;
    public BuildingEntity initialBuilding;
    public BuildingEntity buildingSite;
    public int  buildingPosition = 1;

    private bool moving;
    private int  movingModifier;
    private float timeToMove;

    public override bool IsMaxNumberOfEntities()
    {
        // The comparison is strict, so a total equal to the maximum still counts as below it.
        if(GetTotalPlacedCount() > GetMaxNumberOfEntities())
        {
            return true;
        }

        return false;
    }

    public double GetTotalSecondValue()
    {
        double total = 0;

        for (int i = 0; i < placedEntities.Count; i++)
        {
            // Sums cached values, so the total is 0 until UpdateValues has run on the buildings.
            total += placedEntities[i].GetComponent<BuildingEntity>().GetPerSecAmount();
        }

        return total;
    }

    public double GetHighestTapValue()
    {
        // Returns 0 for an empty list.
        double highest = 0;

        for (int i = 0; i < placedEntities.Count; i++)
        {
            if (placedEntities[i].GetComponent<BuildingEntity>().GetTapAmount() > highest)
            {
                highest = placedEntities[i].GetComponent<BuildingEntity>().GetTapAmount();
            }
        }

        return highest;
    }

    public double TotalLevels()
    {
        double total = 0;

        for (int i = 0; i < placedEntities.Count; i++)
        {
            // GetLevel adds one to the saved value, so each building adds at least 1.
            total += placedEntities[i].GetComponent<BuildingEntity>().GetLevel();
        }

        return total;
    }

    public override void OnReset()
    {
        GameEntity startingTownHall = PlaceGameEntity(townHall);
        // The number is read after PlaceGameEntity adds the building, so it equals the building's
        // 1-based position.
        startingTownHall.SetEntityNumber(placedEntities.Count);
        startingTownHall.SaveEntity();

        // Slots 2 and 3 are written before RestorePlacedEntities, so the restore can see them.
        civilService.SaveSpecificEntity(2);
        initialBuilding.SaveSpecificEntity(3);

        RestorePlacedEntities();

        UpdateActiveBuilding();
        UpdateAllBuildings();
    }

    void Awake()
    {
        GameEntity startingTownHall = PlaceGameEntity(townHall);
        startingTownHall.SetEntityNumber(placedEntities.Count);
        startingTownHall.SaveEntity();

        // Unlike OnReset, Awake seeds initialBuilding into slot 2, and only when that slot's
        // stored ID is 0.
        if (GetSaveManager().GetSaveData(identifier + 2 + "ID") == 0) initialBuilding.SaveSpecificEntity(2);
        InitializeManager();
        UpdateActiveBuilding();
    }

    public void TapBuilding()
    {
        if (GetActiveBuilding() != null)
        {
            // On the build slot there is no active building, so a tap does nothing.
            GetActiveBuilding().TapBuilding();            
        }
    }

    public void UpdateAllBuildings()
    {
        if(placedEntities.Count > 0)
        {
            for (int i = 0; i < placedEntities.Count; i++)
            {
                // All buildings are recomputed, because one building's earnings depend on its
                // neighbours' bonuses.
                placedEntities[i].UpdateValues();
            }
        }
    }

    public override GameEntity PlaceGameEntity(GameEntity gameEntityToPlace)
    {
        // The prefab is cast to BuildingEntity for the offset, so a prefab of another entity type
        // raises an InvalidCastException. The y of -0.2 is fixed for buildings.
        Transform newEntity = (Transform)Instantiate(gameEntityToPlace.transform, new Vector3(GetNewBuildingOffset((BuildingEntity)gameEntityToPlace), -0.2f, 0), Quaternion.identity);

        BuildingEntity buildingToReturn = newEntity.GetComponent<BuildingEntity>();

        placedEntities.Add(buildingToReturn);

        // The build-site marker moves after the add, so its offset is measured from the new last
        // building.
        buildingSite.transform.position = new Vector3(GetNewBuildingOffset(buildingSite), 0, 0);

        // A background is added at counts 4, 8, 12 and so on.
        if (placedEntities.Count - 3 > 0)
        {
            if (placedEntities.Count % 4 == 0)
            {
                GetGameManager().backgroundManager.PlaceEntity(1);
            }
        }

        return buildingToReturn;
    }

    public void SwitchBuilding()
    {
        // Moving forward stops once the position reaches the count (the build slot); moving back
        // stops at 0 (the town hall).
        if (movingModifier > 0)
        {
            if (buildingPosition < placedEntities.Count)
            {
                buildingPosition += movingModifier;
            }
        }
        else
        {
            if (buildingPosition > 0)
            {
                buildingPosition += movingModifier;
            }

        }

        MoveToBuilding();
    }

    public bool IsTownHallSlot()
    {
        if (buildingPosition == 0)
        {
            return true;
        }
        return false;
    }

    public bool IsBuildSlot()
    {
        if (buildingPosition >= placedEntities.Count)
        {
            return true;
        }
        return false;
    }

    public void ReturnToTownHall()
    {
        buildingPosition = 0;
        MoveToBuilding();
    }

    public void MoveButtonDown(int modifier)
    {
        if(GetGameManager().IsInPrizeMode())
        {
            return;
        }

        // The first step happens at once; the coroutine then repeats it after 0.2 s, 0.18 s, 0.162
        // s and so on while held.
        GetSoundManager().PlayButtonSound();
        moving = true;
        movingModifier = modifier;
        timeToMove = 0.2f;
        // The coroutine is started and stopped by name, because StopCoroutine with a string only
        // stops coroutines started with a string.
        StopCoroutine("MoveBuildingIEnumerator");
        SwitchBuilding();
        StartCoroutine("MoveBuildingIEnumerator");
    }

    public void MoveButtonUp()
    {
        moving = false;
    }

    IEnumerator MoveBuildingIEnumerator()
    {
        yield return new WaitForSeconds(timeToMove);

        timeToMove *= 0.9f;

        // When the tutorial keeps the town hall closed, holding the button stops at position 1,
        // before any repeat moves to 0.
        if (!GetTutorialManager().CanEnterTownHall() && buildingPosition == 1)
        {
            MoveButtonUp();
        }

        if (moving)
        {
            SwitchBuilding();
            StartCoroutine("MoveBuildingIEnumerator");
        }
    }

    private void MoveToBuilding()
    {
        if(IsBuildSlot())
        {
            BuildingEntity lastBuilding = (BuildingEntity)placedEntities[placedEntities.Count - 1];
            // Aims the camera at the same x where PlaceGameEntity put the build-site marker. The
            // display copy is not refreshed in this branch.
            GetCameraManager().MoveMainCameraX(lastBuilding.transform.position.x + lastBuilding.buildingSize + buildingSite.buildingSize);

        }
        else
        {
            GetCameraManager().MoveMainCameraX(placedEntities[buildingPosition].transform.position.x);
            UpdateActiveBuilding();
        }

        // All three panels refresh after every move, whichever branch ran.
        GetUIManager().coreUI.UpdatePanel();
        GetUIManager().buildUI.UpdatePanel();
        GetUIManager().townHallUI.UpdatePanel();
    }

    public void UpdateActiveBuilding()
    {
        if (activeBuildingSlot.childCount > 0)
        {
            // Destroy is deferred until the end of the frame, and only the first child is removed.
            Destroy(activeBuildingSlot.GetChild(0).gameObject);
        }

        if (GetActiveBuilding() != null)
        {

            // The slot shows a separate copy of the active building, placed at the slot's origin.
            Transform newBuilding = (Transform)Instantiate(GetActiveBuilding().transform, new Vector3(0, 0, 0), Quaternion.identity);
            newBuilding.parent = activeBuildingSlot;
            newBuilding.localPosition = new Vector3(0, 0, 0);
            newBuilding.localRotation = Quaternion.identity;
        }
    }

    public float GetNewBuildingOffset(BuildingEntity newBuilding)
    {
        float total = 0;

        // The first building goes at x 0. After that, the gap is the last building's size plus the
        // new one's; for example, last at 10 with size 3 and new size 2 gives 15.
        if (placedEntities.Count > 0)
        {
            BuildingEntity lastBuilding = (BuildingEntity)placedEntities[placedEntities.Count - 1];
            total = placedEntities[placedEntities.Count - 1].transform.position.x + lastBuilding.buildingSize + newBuilding.buildingSize;
        }

        return total;
    }

    public void UpgradeBuilding()
    {
        GetActiveBuilding().UpgradeBuilding();
        // Refreshes all buildings, because ShouldDoubleBonus and the bonuses tie one building's
        // value to the others.
        GetBuildingManager().UpdateAllBuildings();
    }
}
