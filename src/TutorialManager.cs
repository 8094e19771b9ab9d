/*
 * Drives a step-by-step tutorial whose current step lives in save data under "TutorialStep", and
 * answers gating questions for other managers by comparing that step against fixed thresholds.
 * Parallel inspector arrays indexed by step give each step's presentation type, message,
 * completion rule, quantity and tap permission. UpdateTutorial shows the step's dialogue and arms
 * its completion rule. Progress arrives through AdvanceTutorial, CheckTutorialSubStep, the
 * TimeToWait coroutine or the dollar check in Update. Every reachable step needs an entry in each
 * array.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : GameClass {
	
	/// <summary>
	/// Each array is indexed by tutorial step, so a step past any array's end throws when it is
	/// read.
	/// </summary>
	public TutorialType[] tutorialType;
	public string[] tutorialMessage;
	public TutorialCompletion[] tutorialCompletion;
	/// <summary>
	/// Read as a dollar target, a wait in seconds or a sub-step count, depending on which method
	/// consumes it.
	/// </summary>
	public float[] tutorialQuantity;
	public bool[] canTap;
	
	private bool tutorialMode = false;
	/// <summary>
	/// Counts CheckTutorialSubStep calls for the current step and is reset to zero whenever the
	/// step advances.
	/// </summary>
	private int subStep;
	private int tutorialStep;
	private bool pausedTutorialMode;
	
	public GameEntity firstProposedBuilding1;
	public GameEntity firstProposedBuilding2;
	public GameEntity firstProposedBuilding3;
	public GameEntity firstProposedPerson1;
	public GameEntity firstProposedPerson2;
	public GameEntity firstProposedPerson3;
	public GameEntity firstProposedVehicle1;
	public GameEntity firstProposedVehicle2;
	public GameEntity firstProposedVehicle3;
	
	public bool CanSeeTownHallRewards() {
		if(GetTutorialStep() >= 41) return true;
		return false;
	} // ends CanSeeTownHallRewards
	
	public bool CanSeeTownHallPatriots() {
		if(GetGameManager().GetNumberOfStreets() > 2) return true;
		if(GetTutorialStep() >= 43) return true;
		return false;
	} // ends CanSeeTownHallPatriots
	
	public bool CanSeeTownHallNewStreet() {if(GetTutorialStep() >= 24) return true;return false;} // ends CanSeeTownHallNewStreet
	public bool CanSeeTownHallUpgrade() {
		// Hidden before step 34 and again exactly at step 41, so step 40 shows it but step 41 does
		// not.
		if(GetTutorialStep() < 34 || GetTutorialStep() == 41) return false;
		return true;
	} // ends CanSeeTownHallUpgrade
	
	public void UpdateProposedBuildings() {
		GetBuildingManager().proposedEntity1 = firstProposedBuilding1;
		GetBuildingManager().proposedEntity2 = firstProposedBuilding2;
		GetBuildingManager().proposedEntity3 = firstProposedBuilding3;
	} // ends UpdateProposedBuildings
	
	
	public void UpdateProposedPeople() {
		GetPersonManager().proposedEntity1 = firstProposedPerson1;
		GetPersonManager().proposedEntity2 = firstProposedPerson2;
		GetPersonManager().proposedEntity3 = firstProposedPerson3;
	} // ends UpdateProposedPeople
	
	
	public void UpdateProposedVehicles() {
		GetVehicleManager().proposedEntity1 = firstProposedVehicle1;
		GetVehicleManager().proposedEntity2 = firstProposedVehicle2;
		GetVehicleManager().proposedEntity3 = firstProposedVehicle3;
	} // ends UpdateProposedVehicles
	
	public bool PausedDialogueMode() {
		return pausedTutorialMode;
	} // ends PausedDialogueMode
	
	/// <summary>
	/// True for steps 18 to 22, 28 to 29 and 31 to 41; Update uses it to keep the player at the
	/// town hall.
	/// </summary>
	public bool PinToTownHall() {
		if(GetTutorialStep() >= 18 && GetTutorialStep() <= 22) return true;
		if(GetTutorialStep() >= 28 && GetTutorialStep() <= 29) return true;
		if(GetTutorialStep() >= 31 && GetTutorialStep() <= 41) return true;
		return false;
	} // ends PinToTownHall
	
	public bool CanEarnCash() {if(GetTutorialStep() >= 42) return true;return false;} // ends CanEarnCash
	public bool CanShowCashValue() {if(GetTutorialStep() >= 15) return true;return false;} // ends CanShowCashValue
	public bool CanShowFlags() {if(GetTutorialStep() >= 43) return true;return false;} // ends CanShowFlags
	public bool CanEnterTownHall() {if(GetTutorialStep() >= 20) return true;return false;} // ends CanEnterTownHall
	public bool CanShowBuildPanel() {if(GetTutorialStep() == 12) return true;return false;} // ends CanShowBuildPanel
	
	/// <summary>
	/// The arrow stays hidden while pinned, so step 20 returns false while step 25 returns true.
	/// </summary>
	public bool CanShowRightArrow() {
		if(PinToTownHall()) return false;
		if(GetTutorialStep() >= 11) return true;
		return false;
	} // ends CanShowRightArrow
	
	public bool TutorialBoost() {
		if(GetTutorialStep() >= 42) return false;
		return true;
	} // ends TutorialBoost
	
	public bool CanTap() {
		if(PausedDialogueMode()) return false;
		return canTap[GetTutorialStep()];
	} // ends CanTap
	
	public bool CanEarnOfflineGold() {
		if(IsInTutorialMode()) return false;
		if(GetTutorialStep() >= 42) return true;
		return false;
	} // ends CanEarnOfflineGold
	
	/// <summary>
	/// Step 0 never generates, even if canTap[0] is true.
	/// </summary>
	public bool CanGeneratePerSec() {
		if(GetTutorialStep() == 0)return false;
		if(PausedDialogueMode()) return false;
		return canTap[GetTutorialStep()];
	} // ends CanGeneratePerSec
	
	public bool IsInTutorialMode() {
		return tutorialMode;
	} // ends IsInTutorialMode
	
	public void IncreaseTutorialStep() {
		SetTutorialStep(GetTutorialStep()+1);
	} // ends IncreasetTutorialStep
	
	/// <summary>
	/// The field is written here, but reads go through GetTutorialStep, which asks the save
	/// manager.
	/// </summary>
	public void SetTutorialStep(int newStep) {
		tutorialStep = newStep;
		GetSaveManager().SaveData("TutorialStep",newStep);
	} // ends SetTutorialStep
	
	public int GetTutorialStep() {
		return GetSaveManager().GetSaveData("TutorialStep");
	} // ends GetTutorialStep
	
	/// <summary>
	/// Only advances when the caller names the current step, so repeated or stale calls are
	/// ignored. UpdateTutorial runs after the increment, so it sets up the new step.
	/// </summary>
	public void AdvanceTutorial(int stepNumber) {
		if(stepNumber == GetTutorialStep()) {
			IncreaseTutorialStep();
			UpdateTutorial();
			subStep = 0;
			
			GetFlurryManager().LogTutorialProgress(GetTutorialStep());
		}
	} // ends AdvanceTutorial
	
	/// <summary>
	/// With a quantity of 3, the third call for the current step advances it; calls naming any
	/// other step are ignored.
	/// </summary>
	public void CheckTutorialSubStep(int stepNumber) {
		if(stepNumber == GetTutorialStep()) {
			subStep++;
			if(subStep >= tutorialQuantity[GetTutorialStep()]) AdvanceTutorial(stepNumber);
		}
	} // ends CheckTutorialSubStep
	
	/// <summary>
	/// Restores the saved step's dialogue and completion rule when the scene starts.
	/// </summary>
	void Start() {UpdateTutorial();} // ends Start
	
	
	public bool CanDoDoubleMode() {
		if(IsInTutorialMode()) return false;
		if(PausedDialogueMode()) return false;
		if(GetTutorialStep() >= 14) return true;
		return false;
	} // ends CanDoDoubleMode
	
	public bool CanDoCheeleaderMode() {
		if(IsInTutorialMode()) return false;
		if(PausedDialogueMode()) return false;
		if(GetTutorialStep() >= 42) return true;
		return false;
	} // ends CanDoCheeleaderMode
	
	public void UpdateTutorial() {
		
		// Reset first, since only DialogueMed and CashDialogue set it again below.
		pausedTutorialMode = false;
		
		switch(tutorialType[GetTutorialStep()]) {
		case TutorialType.None:
			tutorialMode = false;
			GetUIManager().coreUI.HideDialogueMessage();
			GetUIManager().coreUI.HideDialogueMessageSmall();
		break;
		
		case TutorialType.DialogueMed:
			tutorialMode = true;
			pausedTutorialMode = true;
			GetUIManager().coreUI.HideDialogueMessageSmall();
			ShowDialogueTutorialMessage(false);
		break;
		
		case TutorialType.DialogueLow:
			tutorialMode = true;
			GetUIManager().coreUI.HideDialogueMessageSmall();
			ShowDialogueTutorialMessage(true);
		break;
		
		case TutorialType.DialogueSmallLow:
			tutorialMode = true;
			GetUIManager().coreUI.HideDialogueMessage();
			ShowDialogueTutorialMessageSmall();
		break;
		
		case TutorialType.CashDialogue:
			tutorialMode = true;
			pausedTutorialMode = true;
			GetUIManager().coreUI.HideDialogueMessageSmall();
			ShowCash();
		break;
		} // ends tutorialType switch
		
		// AmountOfDollars needs nothing here because Update polls it every frame.
		switch(tutorialCompletion[GetTutorialStep()]) {
		case TutorialCompletion.AmountOfDollars:
		break;
		
		case TutorialCompletion.TimeToCheck:
			StartCoroutine(TimeToWait());
		break;
		} // ends tutorialCompletion switch
		
		// The AddCash save flag makes the 200 cash grant happen once, even though UpdateTutorial
		// can run at step 39 more than once, for example from Start after reloading.
		if(GetTutorialStep() == 39) {
			if(GetSaveManager().GetSaveData("AddCash") == 0) {
				GetSaveManager().SaveData("AddCash",1);
				GetGameManager().AddGCash(200);
			} // ends if player is just now reaching point 39
		} // ends if at 39
		
		if(IsInTutorialMode()) GetLevelManager().TurnDoubleModeOff();
		
		//Helps fight the disappearing cash bug.
		GetUIManager().coreUI.UpdatePanel();
		GetUIManager().buildUI.UpdatePanel();
		GetUIManager().townHallUI.UpdatePanel();
	} // ends UpdateTutorial
	
	/// <summary>
	/// Waits the current step's quantity in seconds, then advances whichever step is current when
	/// the wait ends.
	/// </summary>
	IEnumerator TimeToWait() {
		yield return new WaitForSeconds(tutorialQuantity[GetTutorialStep()]);
		AdvanceTutorial(GetTutorialStep());
	} // ends TimeToWait
	
	
	public void ShowCash() {
		GetUIManager().coreUI.ShowDialogueMessage(tutorialMessage[GetTutorialStep()],"Cash", false, true);
	} // ends ShowCash
	
	public void ShowDialogueTutorialMessage(bool isLow) {
		GetUIManager().coreUI.ShowDialogueMessage(tutorialMessage[GetTutorialStep()],"Honest Joe", isLow, false);
	} // ends ShowDialogueTutorialMessage
	
	public void ShowDialogueTutorialMessageSmall() {
		GetUIManager().coreUI.ShowDialogueMessageSmall(tutorialMessage[GetTutorialStep()]);
	} // ends ShowDialogueTutorialMessageSmall
	
	void Update() {
		// Advances a dollar-gated step once dollars reach its quantity, and while pinned sends the
		// player back whenever a building other than entity number 0 is active.
		if(tutorialCompletion[GetTutorialStep()] == TutorialCompletion.AmountOfDollars) if(GetLevelManager().GetDollars() >= tutorialQuantity[GetTutorialStep()]) AdvanceTutorial(GetTutorialStep());
		if(PinToTownHall() && GetActiveBuilding() != null && GetActiveBuilding().entityNumber != 0) GetBuildingManager().ReturnToTownHall();
	} // ends Update
	
} // ends TutorialManager Class
