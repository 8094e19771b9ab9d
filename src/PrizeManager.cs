/*
 * Runs the paid prize draw: a pick weighted by prizeWeighting among four stat entries and every
 * prize-flagged entity that is still locked. The winner is chosen and unlocked at once, then a
 * coroutine plays a reveal that shows three decoys in the prize slot before the winner. The draw
 * leaves the game in prize mode, and the next GetNewPrize call claims the prize by leaving prize
 * mode instead of drawing again. lastPrize tracks what the slot currently shows and selectedPrize
 * the latest winner; both are excluded from each later pick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PrizeManager : GameClass {

    /// <summary>
    /// Entity whose icon is currently in a slot; null when the slot is empty.
    /// </summary>
    GameEntity lastPrize;
    GameEntity selectedPrize;
	public Transform vehicleSlot;
	public Transform personSlot;
	public Transform buildingSlot;
	public Transform statSlot;
    public List<GameEntity> prizeList = new List<GameEntity>();

    void Start()
    {
        BuildPrizeList();
    }

    public void RemoveLastPrize()
    {
        // Removes the shown icon and clears lastPrize, so the BuildIcons call after it draws
        // nothing.
        DestroyProposedEntities();
        lastPrize = null;
        BuildIcons();
    }

    public void BuildPrizeList()
    {
        // Stat entries go first and are never removed, so they can be won any number of times.
        prizeList.Add(GetLevelManager().businessStat);
        prizeList.Add(GetLevelManager().residentStat);
        prizeList.Add(GetLevelManager().restaurantStat);
        prizeList.Add(GetLevelManager().servicesStat);

        BuildPrizeList(GetBuildingManager().allEntities);
		BuildPrizeList(GetPersonManager().allEntities);
		BuildPrizeList(GetVehicleManager().allEntities);
		BuildPrizeList(GetMayorManager().allEntities);
    }

    public void BuildPrizeList(GameEntity[] newArray)
    {
        for (int i = 0; i < newArray.Length; i++)
        {
            if (newArray[i].prize && !newArray[i].IsEntityUnlocked())
            {
                prizeList.Add(newArray[i]);
            }

        }
    }

    public void DestroyProposedEntities()
    {
        DestroyProposedEntity(lastPrize);
    }

    public void DestroyProposedEntity(GameEntity entityToDestroy)
    {
        if(entityToDestroy != null && entityToDestroy.transform.childCount > 0)
        {
            // Clears the slot for the entity's type; Destroy runs at frame end.
            Destroy(GetSlot(entityToDestroy).GetChild(0).gameObject);
        }
    }

    public void BuildIcons()
    {
        if (lastPrize != null)
        {
            BuildIcon(lastPrize);
        }
    }

	public Transform GetSlot(GameEntity entityToCheck)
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
			case EntityType.Stats:
				return statSlot;
			case EntityType.Mayor:
				return personSlot;
			}
		}

		return null;
	}

    public void BuildIcon(GameEntity proposedEntity)
    {
        Transform clonedEntity = Instantiate(proposedEntity.transform.GetChild(0), new Vector3(0, 0, 0), Quaternion.identity) as Transform;

        clonedEntity.parent = GetSlot(proposedEntity);

        if (proposedEntity.entityType == EntityType.Stats)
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

    public GameEntity GetLastPrize()
    {
        return lastPrize;
    }

	public void GetNewPrize()
	{
		if(GetGameManager().IsInPrizeMode() == true)
		{
			GetGameManager().ExitPrizeMode();

			GetUIManager().prizeUI.OpenPanel();
			GetUIManager().townHallUI.UpdatePanel();
			GetUIManager().coreUI.UpdatePanel();
		}
		else
		{
			if(GetGameManager().GetGCash() >= 100)
			{
				// Each draw costs 100 GCash, taken before the winner is picked.
				GetGameManager().AddGCash(-100);

				selectedPrize = GetAUniquePrize();

				// Only non-stat winners leave the list, so a locked entity can be won once.
				if(selectedPrize.entityType != EntityType.Stats)
				{
					prizeList.Remove(selectedPrize);
				}
				
				selectedPrize.UnlockEntity();

				// Stats fall through the switch and are not added to any manager.
				switch(selectedPrize.entityType)
				{
					case EntityType.Building:
						GetBuildingManager().possibleEntities.Add(selectedPrize);
						break;
					case EntityType.Mayor:
						GetMayorManager().possibleEntities.Add(selectedPrize);
						break;
					case EntityType.Person:
						GetPersonManager().possibleEntities.Add(selectedPrize);
						break;
					case EntityType.Vehicle:
						GetVehicleManager().possibleEntities.Add(selectedPrize);
						break;
				}
				
				GetUIManager().prizeUI.prizeButton.interactable = false;

				GetTutorialManager().CheckTutorialSubStep(TutorialSubSteps.PrizeDraw);

				StartCoroutine(PrizeDrawIEnumerator());
			}
			else
			{
				// With fewer than 100 GCash, the purchase screen is opened instead, passing 0.
				GetUIManager().OpenMTXUI(0);
			}
		}

	}

	IEnumerator PrizeDrawIEnumerator()
	{
        // Each step swaps the slot icon, taking the old icon out and putting the new pick in. Each
        // decoy runs 0.15 s hidden and 0.4 s shown, so three decoys plus the final 0.15 s take 1.8
        // s before the winner appears.
        DestroyProposedEntities();

		lastPrize = GetAUniquePrize();
        BuildIcons();
		
		GetGameManager().EnterPrizeMode();
		
		GetUIManager().coreUI.UpdatePanel();
		GetUIManager().townHallUI.UpdatePanel();
		GetUIManager().prizeUI.UpdatePurchaseButton();
		GetUIManager().prizeUI.AdjustAgainText("???");
		
		GetUIManager().prizeUI.HideQuestionMark();
		yield return new WaitForSeconds(0.15f);
		GetUIManager().prizeUI.ShowQuestionMark();
		yield return new WaitForSeconds(0.4f);
		
		DestroyProposedEntities();
		// Decoys come from GetAUniquePrize, which excludes selectedPrize, so a decoy is never the
		// winner. It also excludes lastPrize, so two decoys in a row differ.
		lastPrize = GetAUniquePrize();
		BuildIcons();
		GetUIManager().townHallUI.UpdatePanel();
		
		GetUIManager().prizeUI.HideQuestionMark();
		yield return new WaitForSeconds(0.15f);
		GetUIManager().prizeUI.ShowQuestionMark();
		yield return new WaitForSeconds(0.4f);
		
		DestroyProposedEntities();
		lastPrize = GetAUniquePrize();
		BuildIcons();
		GetUIManager().townHallUI.UpdatePanel();
		
		GetUIManager().prizeUI.HideQuestionMark();
		yield return new WaitForSeconds(0.15f);
		GetUIManager().prizeUI.ShowQuestionMark();
		yield return new WaitForSeconds(0.4f);
		
		GetUIManager().prizeUI.HideQuestionMark();
		yield return new WaitForSeconds(0.15f);
		GetUIManager().prizeUI.ShowStars();
		
		DestroyProposedEntities();
		// The winner was fixed and unlocked before the reveal; this step only puts it in the slot.
		lastPrize = selectedPrize;
        GetUIManager().townHallUI.UpdatePanel();
        BuildIcons();
		
		GetUIManager().prizeUI.ShowWon(selectedPrize);
		GetUIManager().prizeUI.AdjustAgainText("claim");
		GetUIManager().prizeUI.prizeButton.interactable = true;

		GetUIManager().townHallUI.UpdateUnlocks();

		GetBuildingManager().UpdateAllBuildings();
	}
	
	public GameEntity GetAUniquePrize()
	{
		GameEntity newEntity = GetPrize();
		
		// Draws again until the pick differs from both the shown prize and the winning prize.
		while(newEntity == lastPrize || newEntity == selectedPrize)
		{
			newEntity = GetPrize();
		}
		
		return newEntity;
	}
	
	// Get a Random Prize Entity
	public GameEntity GetPrize()
	{
		// Weights are summed, a number below the total is drawn, and the first entry whose running
		// sum exceeds it wins. With weights 5, 3 and 2 the total is 10; a draw of 6 passes 5 but
		// not 8, so the second entry is returned, and its chance is 3 in 10.
		int weightTotal = 0;
		for(int i=0; i < prizeList.Count; i++)
		{
			weightTotal = weightTotal + prizeList[i].prizeWeighting;
		}

		int randomNumber = Random.Range(0, weightTotal);
		int currentWeight = 0;

		for(int i=0; i < prizeList.Count; i++)
		{
			// Add to the Current Weight
			currentWeight = currentWeight + prizeList[i].prizeWeighting;

			// Check if the Random Number is Lower
			if(randomNumber < currentWeight)
			{	
				return prizeList[i];
			}

		}
		// Reached when the list is empty, since the loop then never runs.
		return null;
	}
}
