using UnityEngine;

/// <summary>
/// Shows a tap prompt on either of two steps, once dollars reach minimumCash, and pulses its scale.
/// </summary>
public class TutorialTapHere : GameClass {
	
	public int tutorialNumberToShow;
	public int tutorialNumberToShow2;
	public double minimumCash;
	public RectTransform tutorialText;
	
	bool upgradeGrowing = false;
	
	void LateUpdate() {
		if((GetTutorialManager().GetTutorialStep() == tutorialNumberToShow || GetTutorialManager().GetTutorialStep() == tutorialNumberToShow2) && GetLevelManager().GetDollars() >= minimumCash) {
			if(!tutorialText.gameObject.activeSelf) tutorialText.gameObject.SetActive(true);
		} else { 
			if(tutorialText.gameObject.activeSelf) tutorialText.gameObject.SetActive(false);
		} // ends if it's not the right tutorial
		
		if(upgradeGrowing) {
			// Grows at 1 per second up to 1.2 and shrinks at 2 per second down to 1; both ends are
			// clamped so a long frame cannot push the scale outside 1.0 to 1.2.
			tutorialText.localScale += Vector3.one * Time.deltaTime * 1f;
			if(tutorialText.localScale.x > 1.2f) {
				upgradeGrowing = false;
				tutorialText.localScale = new Vector3(1.2f,1.2f,1.2f);
			} // ends if don't grow
		} else { 
			tutorialText.localScale -= Vector3.one * Time.deltaTime * 2f;
			if(tutorialText.localScale.x <= 1f) {
				upgradeGrowing = true;
				tutorialText.localScale = new Vector3(1f,1f,1f);
			} // ends if don't grow
		} // ends if growing
	} // ends LateUpdate
	
} // ends TutorialTapHere Class
