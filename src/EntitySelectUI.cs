/*
 * Drives the selection popup for one entity category: it fills the three build panels from that
 * category manager's proposals, then shows either the three panels with the refresh panel or a
 * single message panel. The message explains an empty offer or the placement cap, and a count line
 * shows placed against the cap. Build panels fetch their preview images back through
 * GetRenderTexture, keyed by category and slot.
 */
using UnityEngine;
using UnityEngine.UI;
public class EntitySelectUI : GameClass 
{
	public Transform panel;
	public Transform refreshPanel;
	public EntityBuildPanel entityBuildPanel1;
	public EntityBuildPanel entityBuildPanel2;
	public EntityBuildPanel entityBuildPanel3;
	/// <summary>
	/// Nine preview targets, one per category and slot 1 to 3, served by GetRenderTexture.
	/// </summary>
	public RenderTexture buildingSlot1;
	public RenderTexture buildingSlot2;
	public RenderTexture buildingSlot3;
	public RenderTexture personSlot1;
	public RenderTexture personSlot2;
	public RenderTexture personSlot3;
	public RenderTexture vehicleSlot1;
	public RenderTexture vehicleSlot2;
	public RenderTexture vehicleSlot3;
	public Transform threePanels;
	public Transform maxPanel;
	public Transform closeButton;
	public Text maxName;
	public Text maxDesc;
	public Text currentAmountText;
	public Text currentAmountAmount;

	/// <summary>
	/// entityType is compared as an int with the EntityType values; a value matching none leaves
	/// the texts unchanged and isMaxed false, so the three panels show.
	/// </summary>
	public void BuildEntitySelectPanels(int entityType)
	{
		bool isMaxed = false;
		if(entityType == (int)EntityType.Building)
		{
			// Only non-null offers rebuild their panel; a null slot keeps whatever it showed last.
			if(GetBuildingManager().proposedEntity1 != null)
			{
				entityBuildPanel1.BuildEntityPanel(GetBuildingManager().proposedEntity1);
			}
			if(GetBuildingManager().proposedEntity2 != null)
			{
				entityBuildPanel2.BuildEntityPanel(GetBuildingManager().proposedEntity2);
			}
			if(GetBuildingManager().proposedEntity3 != null)
			{
				entityBuildPanel3.BuildEntityPanel(GetBuildingManager().proposedEntity3);
			}
			// An empty offer takes priority over the cap message; in either case the message panel
			// replaces the choices.
			if(GetBuildingManager().NoProposedIcons())
			{
				isMaxed = true;
				maxName.text = "No BUILDINGS";
				maxDesc.text = "YOU DON'T HAVE ENOUGH BUILDINGS TO CONTINUE YOUR STREET.";
			}
			else
			{
				isMaxed = GetBuildingManager().IsMaxNumberOfEntities();
				maxName.text = "MAX BUILDINGS";
				// The wording depends on whether the cap can still grow: at the ceiling the text
				// suggests finishing the street, otherwise it quotes the current cap.
				if(GetBuildingManager().IsMaxNumberOfEntities() && GetBuildingManager().IsMaxMaxed())
				{
					maxDesc.text = "YOU CAN'T BUILD ANY MORE BUILDINGS. WHY NOT FINISH YOUR STREET?";
				}
				else
				{
					maxDesc.text = "AT THE MOMENT YOU CAN ONLY BUILD <color=#00ff00ff>" + GetBuildingManager().GetMaxNumberOfEntities() + "</color> BUILDINGS. UPGRADE YOUR TOWN HALL!";
				}
			}
			currentAmountText.text = "Building Count";
			// Buildings show one less than the placed count, so 5 placed with a cap of 13 reads
			// 4/13; people and vehicles show the raw count.
			currentAmountAmount.text = (GetBuildingManager().GetTotalPlacedCount() -1) + "/" + GetBuildingManager().GetMaxNumberOfEntities();
		}
		else if(entityType == (int)EntityType.Person)
		{
			if(GetPersonManager().proposedEntity1 != null)
			{
				entityBuildPanel1.BuildEntityPanel(GetPersonManager().proposedEntity1);
			}
			if(GetPersonManager().proposedEntity2 != null)
			{
				entityBuildPanel2.BuildEntityPanel(GetPersonManager().proposedEntity2);
			}
			if(GetPersonManager().proposedEntity3 != null)
			{
				entityBuildPanel3.BuildEntityPanel(GetPersonManager().proposedEntity3);
			}
			if(GetPersonManager().NoProposedIcons())
			{
				isMaxed = true;
				maxName.text = "No PEOPLE";
				maxDesc.text = "YOU DON'T HAVE ENOUGH PEOPLE TO CONTINUE YOUR STREET.";
			}
			else
			{
				isMaxed = GetPersonManager().IsMaxNumberOfEntities();
				maxName.text = "MAX PEOPLE";
				if(GetPersonManager().IsMaxNumberOfEntities() && GetPersonManager().IsMaxMaxed())
				{
					maxDesc.text = "YOU CAN'T HAVE ANY MORE PEOPLE. WHY NOT FINISH YOUR STREET?";
				}
				else
				{
					maxDesc.text = "AT THE MOMENT YOU CAN ONLY HAVE <color=#00ff00ff>" + GetPersonManager().GetMaxNumberOfEntities() + "</color> PEOPLE. UPGRADE YOUR TOWN HALL!";
				}
			}
			currentAmountText.text = "Person Count";
			currentAmountAmount.text = GetPersonManager().GetTotalPlacedCount() + "/" + GetPersonManager().GetMaxNumberOfEntities();
		}
		else if(entityType == (int)EntityType.Vehicle)
		{
			if(GetVehicleManager().proposedEntity1 != null)
			{
				entityBuildPanel1.BuildEntityPanel(GetVehicleManager().proposedEntity1);
			}
			if(GetVehicleManager().proposedEntity2 != null)
			{
				entityBuildPanel2.BuildEntityPanel(GetVehicleManager().proposedEntity2);
			}
			if(GetVehicleManager().proposedEntity3 != null)
			{
				entityBuildPanel3.BuildEntityPanel(GetVehicleManager().proposedEntity3);
			}
			if(GetVehicleManager().NoProposedIcons())
			{
				isMaxed = true;
				maxName.text = "No VEHICLES";
				maxDesc.text = "YOU DON'T HAVE ENOUGH VEHICLES TO CONTINUE YOUR STREET.";
			}
			else
			{
				isMaxed = GetVehicleManager().IsMaxNumberOfEntities();
				maxName.text = "MAX VEHICLES";
				if(GetVehicleManager().IsMaxNumberOfEntities() && GetVehicleManager().IsMaxMaxed())
				{
					maxDesc.text = "YOU CAN'T HAVE ANY MORE VEHICLES. WHY NOT FINISH YOUR STREET?";
				}
				else
				{
					maxDesc.text = "AT THE MOMENT YOU CAN ONLY HAVE <color=#00ff00ff>" + GetVehicleManager().GetMaxNumberOfEntities() + "</color> VEHICLES. UPGRADE YOUR TOWN HALL!";
				}
			}
			currentAmountText.text = "Vehicle Count";
			currentAmountAmount.text = GetVehicleManager().GetTotalPlacedCount() + "/" + GetVehicleManager().GetMaxNumberOfEntities();
		}
		
		// Message panel and choices are mutually exclusive; the refresh panel follows the choices.
		if(isMaxed)
		{
			maxPanel.gameObject.SetActive(true);
			threePanels.gameObject.SetActive(false);
			refreshPanel.gameObject.SetActive(false);
		}
		else
		{
			maxPanel.gameObject.SetActive(false);
			threePanels.gameObject.SetActive(true);
			refreshPanel.gameObject.SetActive(true);
		}
		
		// The popup root is activated last, after its contents are set.
		panel.gameObject.SetActive(true);
	}
	
	public void HidePanel()
	{
		panel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Maps a category and slot 1 to 3 to its render texture; any other slot or category logs and
	/// returns null.
	/// </summary>
	public RenderTexture GetRenderTexture(EntityType entityType, int slotNo)
	{
		switch(slotNo)
		{
		case 1:
			if(entityType == EntityType.Building)
			{
				return buildingSlot1;
			}
			else if(entityType == EntityType.Person)
			{
				return personSlot1;
			}
			else if(entityType == EntityType.Vehicle)
			{
				return vehicleSlot1;
			}
			break;
		case 2:
			if(entityType == EntityType.Building)
			{
				return buildingSlot2;
			}
			else if(entityType == EntityType.Person)
			{
				return personSlot2;
			}
			else if(entityType == EntityType.Vehicle)
			{
				return vehicleSlot2;
			}
			break;
		case 3:
			if(entityType == EntityType.Building)
			{
				return buildingSlot3;
			}
			else if(entityType == EntityType.Person)
			{
				return personSlot3;
			}
			else if(entityType == EntityType.Vehicle)
			{
				return vehicleSlot3;
			}
			break;
		}
		Debug.Log("Error");
		return null;
	}
}
