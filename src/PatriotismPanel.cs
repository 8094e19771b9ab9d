/*
 * Shows one of the three patriotism prize cards: an entity's name, type and flag cost, or a
 * placeholder when its slot is empty. On press it either buys through the manager or flashes the
 * cost red for a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PatriotismPanel : GameClass {

	public int slotNumber;
	public GameEntity activeEntity;

	public Text entityName;
	public Text entityType;
	public Text entityCost;
	public Transform flagIcon;
	public Transform questionMark;
	public Button mainButton;

	private bool showingRed;

	public void BuildPanel(GameEntity newEntity)
	{
		entityCost.color = Color.white;
		// Clears any red flash left by a running coroutine, since a rebuild can happen while one
		// is active.
		showingRed = false;

		if(newEntity == null)
		{
			activeEntity = null;
			flagIcon.gameObject.SetActive(false);
			entityCost.gameObject.SetActive(false);
			entityName.text = "More Prizes\ncoming soon";
			questionMark.gameObject.SetActive(true);
			mainButton.interactable = false;
			entityType.text = string.Empty;
		}
		else
		{	
			activeEntity = newEntity;

			entityName.text = activeEntity.GetEntityName();

			// N0 adds thousands separators and drops decimals, e.g. 12500 becomes "12,500" under
			// an English culture.
			entityCost.text = activeEntity.GetPatriotismCost().ToString("N0");
			flagIcon.gameObject.SetActive(true);
			entityCost.gameObject.SetActive(true);

			questionMark.gameObject.SetActive(false);
			mainButton.interactable = true;

			entityType.text = GetEntityTypeName(newEntity.entityType, false);
		}
	}

	IEnumerator CantPurchase()
	{
		// While showingRed is set, presses are ignored, so repeated taps cannot stack overlapping
		// flashes.
		entityCost.color = Color.red;
		showingRed = true;
		
		yield return new WaitForSeconds(1f);
		
		entityCost.color = Color.white;
		showingRed = false;
	}

	public void PurchasePanel()
	{
		if(showingRed == false)
		{
			if(GetGameManager().GetFlags() >= activeEntity.GetPatriotismCost())
			{
				// The manager checks the flag balance again before it charges anything.
				GetPatriotismManager().PurchasePatriotismPrize(slotNumber);
			}
			else
			{
				StartCoroutine(CantPurchase());
			}
		}
	}
}
