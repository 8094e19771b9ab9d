/*
 * Shows the options panel only in MTX mode and swaps the sound and music button sprites to match
 * the sound manager's current state. On Android it hides the game center holder once at start and
 * spreads the remaining three holders evenly.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsUI : GameClass {

	public Transform mainPanel;
	public Image soundImage;
	public Image musicImage;
	public Sprite soundOnImage;
	public Sprite soundOffImage;
	public Sprite musicOnImage;
	public Sprite musicOffImage;
	public Transform gameCenterHolder;
	public RectTransform musicHolder;
	public RectTransform soundHolder;
	public RectTransform facebookHolder;

	void Start()
	{
		if(IsInAndroidMode())
		{
			gameCenterHolder.gameObject.SetActive(false);

			// Respaces the three remaining holders at x = -170, 0 and 170 so no gap is left where
			// the hidden holder was.
			musicHolder.anchoredPosition = new Vector3(-170f, 2f);
			soundHolder.anchoredPosition = new Vector3(0f, 2f);
			facebookHolder.anchoredPosition = new Vector3(170f, 2f);
		}
	}

	public void UpdatePanel()
	{
		if(GetGameManager().IsInOfflineGoldMode())
		{
			CloseMainPanel();
		}
		else if(GetGameManager().IsInMTXMode())
		{
			OpenMainPanel();
		}
		else
		{
			CloseMainPanel();
		}
	}

	public void OpenMainPanel()
	{
		mainPanel.gameObject.SetActive(true);
	}
	
	public void CloseMainPanel()
	{
		mainPanel.gameObject.SetActive(false);
	}

	public void UpdateSoundButton()
	{
		// Reads the current state instead of flipping the sprite, so repeated calls always leave
		// it matching the sound manager.
		if(GetSoundManager().IsSoundOn())
		{
			soundImage.sprite = soundOnImage;
		}
		else
		{
			soundImage.sprite = soundOffImage;
		}
	}

	public void UpdateMusicButton()
	{
		if(GetSoundManager().IsMusicOn())
		{
			musicImage.sprite = musicOnImage;
		}
		else
		{
			musicImage.sprite = musicOffImage;
		}
	}
}
