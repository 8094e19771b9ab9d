/*
 * Fills one of three build-choice panels with an entity's picture, name, description, price, stat
 * icon, affordability and owned count, and forwards a purchase press to the manager for that
 * entity's type. slotNumber ties the panel to a proposal slot and its render texture, so
 * BuildEntityPanel must run before PlaceEntity reads activeEntity.
 */
using UnityEngine;
using UnityEngine.UI;

public class EntityBuildPanel : GameClass 
{
	/// <summary>
	/// Expected to be 1, 2 or 3, since it picks both the render texture and the manager's proposed
	/// slot.
	/// </summary>
	public int slotNumber;
	public GameEntity activeEntity;
	public Text entityName;
	public RawImage entityImage;
	public Text entityText;
	public Button entityButton;
	public Text entityCost;
	public RawImage entityIcon;
	public Text entityAvailable;
	public Text entityAmount;
	public void BuildEntityPanel(GameEntity newEntity)
	{
		activeEntity = newEntity;
		entityImage.texture = GetRenderTexture();
		entityName.text = activeEntity.GetEntityName();
		entityText.text = activeEntity.GetEntityText();
		double entityCostValue = 0;
		int entityCountNo = 0;
		switch(newEntity.entityType)
		{
		case EntityType.Building:
			// Price uses the manager's current placed count, the same argument PlaceEntity charges
			// with; an entity type outside the three cases leaves cost and count at 0.
			entityCostValue = activeEntity.GetCost(GetBuildingManager().placedEntities.Count);
			entityCountNo = GetBuildingManager().CountNumberOfEntities(newEntity);
			break;
		case EntityType.Person:
			entityCostValue = activeEntity.GetCost(GetPersonManager().placedEntities.Count);
			entityCountNo = GetPersonManager().CountNumberOfEntities(newEntity);
			break;
		case EntityType.Vehicle:
			entityCostValue = activeEntity.GetCost(GetVehicleManager().placedEntities.Count);
			entityCountNo = GetVehicleManager().CountNumberOfEntities(newEntity);
			break;
		}
		entityCost.text = "<color=#00ff00ff>$ </color>" + ConvertNumberToNiceNumber(entityCostValue,false);
		entityIcon.texture = GetLevelManager().GetStatIcon(activeEntity.entityClass);
		if(entityCostValue >= GetLevelManager().GetDollars())
		{
			entityAvailable.text = "<color=#ff0000>Can't afford</color>";
		}
		else
		{
			entityAvailable.text = "<color=#00ff00ff>Purchase</color>";
		}
		// Shows owned copies of this exact entity against its cap, for example 2/5.
		entityAmount.text = entityCountNo + "/" + newEntity.maxAmount;
	}
	
	private RenderTexture GetRenderTexture()
	{
		return GetUIManager().GetEntitySelectUI().GetRenderTexture(activeEntity.entityType,slotNumber);
	}
	
	public void PlaceEntity()
	{
		switch(activeEntity.entityType)
		{
		case EntityType.Building:
			GetBuildingManager().PlaceEntity(slotNumber);
			GetGameManager().TryToPushARating();
			break;
		case EntityType.Person:
			GetPersonManager().PlaceEntity(slotNumber);
			break;
		case EntityType.Vehicle:
			GetVehicleManager().PlaceEntity(slotNumber);
			break;
		}
	}

}
