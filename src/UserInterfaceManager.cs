/*
 * Holds the UI references that the scene wires in and keeps the texts current. Update rewrites the
 * score, coins and best score every frame from GameManager and PlayServiceManager. ShowMenu leaves
 * exactly one menu visible and fades it in. The tutorial and mission methods fill in hints,
 * mission lines and the completion notice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UserInterfaceManager : Singleton<UserInterfaceManager>
{
    [Header("Menus")]
    public UIMenuController[] menus;

    [Header("Main Menu")]
    public Text userCoinsText;

    [Header("In Game Menu")]
    public Text scoreText;
    public Text coinsText;

    [Header("Over Menu")]
    public Text overScoreText;
    public Text bestScoreText;

    [Header("Tutorial Panel")]
    public GameObject tapAnim;
    public GameObject swipeRightAnim;
    public GameObject swipeLeftAnim;
    public GameObject swipeUpAnim;

    [Header("Mission Panels")]
    public Text[] missionTexts;
    public CanvasGroup missionNotifyPanel;
    public Text missionNotifyText;

    void Update()
    {
        var gameManager = Singleton<GameManager>.instance;
        var serviceManager = Singleton<PlayServiceManager>.instance;

        scoreText.text = gameManager.GetScore().ToString();
        coinsText.text = gameManager.GetCoins().ToString();
        // The best score text is rewritten every frame, even while the Over menu is hidden.
        bestScoreText.text = "Best " + serviceManager.GetBestScore();

        // The user file can be null, and in that case the main menu's coin text is left as it was.
        if (serviceManager.userFile != null)
        {
            userCoinsText.text = serviceManager.userFile.GetCoins().ToString();
        }
    }

    /// <summary>
    /// Shows only the menu of that type, fading it in after the delay.
    /// </summary>
    public void ShowMenu(MenuType type, float delay)
    {
        foreach (var menu in menus)
        {
            menu.gameObject.SetActive(menu.type == type);

            if (menu.type == type)
            {
                // Relies on every menu carrying a CanvasGroup.
                UIEffectStack.instance.PanelFadeInEffect(menu.GetComponent<CanvasGroup>(), 1f, delay);
            }
        }

        if (type == MenuType.Over)
        {
            // The final score is copied only when the Over menu is shown, not every frame.
            overScoreText.text = Singleton<GameManager>.instance.GetScore().ToString();
            UIEffectStack.instance.TextShrinkEffect(overScoreText);
        }
    }

    /// <summary>
    /// Shows the given hint and hides the others.
    /// </summary>
    public void UpdateTutorialPanel(GameObject anim)
    {
        foreach (var hint in new GameObject[] { tapAnim, swipeRightAnim, swipeLeftAnim, swipeUpAnim })
        {
            // Passing null hides every hint.
            hint.SetActive(hint == anim);
        }
    }

    public void UpdateMissionPanels(List<GameMission> missions)
    {
        for (int i = 0; i < missionTexts.Length; i++)
        {
            // Missions beyond the number of texts are not shown, and texts beyond the number of
            // missions are blanked. For example, 2 missions leave the third text empty.
            if (i < missions.Count)
            {
                var m = missions[i];

                // Only a mission of the running mode can progress in this run.
                if (m.mode == Singleton<GameManager>.instance.gameMode)
                {
                    // For example, "CollectCoin: 7 left".
                    missionTexts[i].text = m.type + ": " + MissionManager.instance.MissionRemainingNumber(m) + " left";
                }
                else
                {
                    missionTexts[i].text = m.type + ": in " + m.mode + " mode";
                }
            }
            else
            {
                missionTexts[i].text = "";
            }
        }
    }

    public void NotifyMissionPanel(GameMission mission)
    {
        missionNotifyText.text = "Mission complete: " + mission.type + " +" + mission.prize;
        UIEffectStack.instance.PanelFadeEffect(missionNotifyPanel, 3f);
    }
}
