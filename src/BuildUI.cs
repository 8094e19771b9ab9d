/*
 * Decides whether the build panel is visible from the game mode, the BuildingManager slot and the
 * tutorial state. BuildingManager calls UpdatePanel after every move. Start runs it only when no
 * buildings are placed. Every path except OpenBuildPanel hides the panel, so the panel is shown
 * only through that method.
 */
using UnityEngine;

public class BuildUI : GameClass
{
    public Transform buildPanel;
    public RectTransform buildPanelPosition;

    void Start()
    {
        // The check runs at start only for an empty building list; otherwise the panel is first
        // set by the next move.
        if (GetBuildingManager().placedEntities.Count == 0)
        {
            UpdatePanel();
        }
    }

    public void UpdatePanel()
    {

        // Offline gold mode overrides every other state: the panel is hidden and no further checks
        // run.
        if(GetGameManager().IsInOfflineGoldMode())
        {
            buildPanel.gameObject.SetActive(false);
            return;
        }

        // Rate mode hides the panel whatever slot the camera is on.
        if (GetGameManager().IsInRateMode())
        {
            OpenBuildSelectPanel();
        }
        else
        {
            // The panel can appear only on the build slot, at or past the last placed building,
            // and only outside MTX and entity-select modes.
            if (GetBuildingManager().IsBuildSlot())
            {
                if (!GetGameManager().IsInMTXMode())
                {
                    if (!GetGameManager().IsInEntitySelectMode())
                    {
                        // During the tutorial, the tutorial manager decides visibility. Outside
                        // it, reaching this point is enough to show the panel.
                        if (GetTutorialManager().IsInTutorialMode())
                        {
                            if (GetTutorialManager().CanShowBuildPanel())
                            {
                                OpenBuildPanel();
                            }
                            else
                            {
                                buildPanel.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            OpenBuildPanel();
                        }

                    }
                    else
                    {
                        OpenBuildSelectPanel();
                    }
                }
                else
                {
                    OpenBuildSelectPanel();
                }
            }
            else
            {
                OpenBuildSelectPanel();
            }
        }

    }

    public void OpenBuildPanel()
    {
        if (GetTutorialManager().IsInTutorialMode())
        {
            // In the tutorial the panel sits 60 units higher (y 80 instead of 20), with the same x
            // of -150.
            buildPanelPosition.anchoredPosition = new Vector3(-150, 80, 0);
        }
        else
        {
            buildPanelPosition.anchoredPosition = new Vector3(-150, 20, 0);
        }

        buildPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only hides the build panel; no other panel is opened here.
    /// </summary>
    public void OpenBuildSelectPanel()
    {
        buildPanel.gameObject.SetActive(false);
    }
}
