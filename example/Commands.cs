/*
 * Turns one typed text line into an action on the running game and answers with a single status
 * line. Launch must come first: it builds the scene through Scene.Build, optionally cuts the
 * network, and runs the first frame, so the manager instances exist. Do then dispatches each line
 * in a fixed order: wait, online, a touch word, then a button word, and anything else gets the
 * help reply. Every path ends in Status, which reads the managers' state and then empties the
 * played-sound list and Host.log, so each line reports only what happened since the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part for each typed command: a button as the scene wires it (with its click sound,
/// and only while its menu is shown), a touch, or some seconds of frames. Each answers with one
/// status line.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Every touch starts at this point, and only the offset to the end point decides the gesture.
    /// </summary>
    static readonly Vector3 center = new Vector3(540, 960, 0);

    /// <summary>
    /// Keyed by the lowercase command word. The menus array lists the only menu types on which the
    /// button exists; click receives the AudioManager and runs before press. For example, "quit" is
    /// accepted on five menus, but "resume" is accepted only on Pause.
    /// </summary>
    static readonly Dictionary<string, (MenuType[] menus, Action<AudioManager> click, Action press)> buttons =
        new Dictionary<string, (MenuType[], Action<AudioManager>, Action)>
    {
        ["play"] = (new[] { MenuType.Main }, a => a.PlayRegularClickSound(), () => GameManager.instance.ShowGameModeSelectionMenu()),
        ["credits"] = (new[] { MenuType.Main }, a => a.PlayRegularClickSound(), () => GameManager.instance.ShowGameCredits()),
        ["store"] = (new[] { MenuType.Main }, a => a.PlayRegularClickSound(), () => GameManager.instance.ShowPlayerProductStore()),
        ["achievements"] = (new[] { MenuType.Main }, a => a.PlayRegularClickSound(), () => PlayServiceManager.instance.ShowAchievements()),
        ["leaderboards"] = (new[] { MenuType.Main }, a => a.PlayRegularClickSound(), () => PlayServiceManager.instance.ShowLeaderboards()),
        ["signin"] = (new[] { MenuType.Main }, a => a.PlayRegularClickSound(), () => PlayServiceManager.instance.AuthenticateToPlayServices()),
        ["easy"] = (new[] { MenuType.GameModeSelection }, a => a.PlaySpecialClickSound(), () => GameManager.instance.SelectEasyGameMode()),
        ["normal"] = (new[] { MenuType.GameModeSelection }, a => a.PlaySpecialClickSound(), () => GameManager.instance.SelectNormalGameMode()),
        ["hard"] = (new[] { MenuType.GameModeSelection }, a => a.PlaySpecialClickSound(), () => GameManager.instance.SelectHardGameMode()),
        ["pause"] = (new[] { MenuType.InGame, MenuType.Tutorial }, a => a.PlayNeutralClickSound(), () => GameManager.instance.PauseGame()),
        ["resume"] = (new[] { MenuType.Pause }, a => a.PlayNeutralClickSound(), () => GameManager.instance.ResumeGame()),
        ["retry"] = (new[] { MenuType.Over }, a => a.PlaySpecialClickSound(), () => GameManager.instance.StartGame()),
        ["claim"] = (new[] { MenuType.Over }, a => a.PlaySpecialClickSound(), () => MissionManager.instance.ClaimPrizes()),
        ["quit"] = (new[] { MenuType.Pause, MenuType.Over, MenuType.GameModeSelection, MenuType.Credits, MenuType.StorePlayerProducts }, a => a.PlayNeutralClickSound(), () => GameManager.instance.QuitGame()),
    };

    /// <summary>
    /// Offsets of 200 units from center. With PlayerController's default minSwipeDistance of 50,
    /// "tap" (length 0) and "up" (y 200 &gt; |x| 0) both jump, while "left" and "right" change
    /// lane.
    /// </summary>
    static readonly Dictionary<string, Vector3> swipes = new Dictionary<string, Vector3>
    {
        ["tap"] = Vector3.zero,
        ["left"] = Vector3.left * 200,
        ["right"] = Vector3.right * 200,
        ["up"] = Vector3.up * 200,
    };

    /// <summary>Unity loads the scene and runs its first frame, with or without network.</summary>
    public static string Launch(string saveFolder, bool online = true)
    {
        Scene.Build(saveFolder);
        // Reachability is set before the first frame runs, so code running in that frame already
        // sees no network.
        if (!online) Application.internetReachability = NetworkReachability.NotReachable;
        Host.Run(1);
        return Status("launched");
    }

    public static string Do(string line)
    {
        // RemoveEmptyEntries drops the gaps left by repeated spaces. A blank line gives no words
        // and the command "", which matches nothing and reaches the help reply.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var command = words.Length > 0 ? words[0].ToLowerInvariant() : "";

        // The number is parsed with the invariant culture, so "wait 0.5" reads the same on any
        // machine locale. A negative value, text, or a third word falls through to the help reply.
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds) && seconds >= 0)
        {
            Host.RunSeconds(seconds);
            return Status(line.Trim());
        }
        if (command == "online" && words.Length == 1)
        {
            // This only switches the network on; only a new Launch with online false makes it
            // unreachable again.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            return Status("the device is online");
        }
        // A touch word must stand alone, so "tap now" gets the help reply.
        if (swipes.TryGetValue(command, out var swipe) && words.Length == 1)
        {
            Host.Swipe(center, center + swipe);
            // Two frames run after the gesture, as after a button press, so its effect shows in
            // the status.
            Host.Run(2);
            return Status(command);
        }
        if (buttons.TryGetValue(command, out var button) && words.Length == 1)
        {
            // The fader's panel covers the screen while it fades: no button can be reached then.
            if (SceneFader.instance.IsFadeMode() || SceneFader.instance.fadePanel.alpha > 0f)
            {
                return Status("the screen is fading: no button can be pressed");
            }
            var shown = ShownMenu();
            // Only the play-service buttons can be found by name. For any other command this is
            // null and the interactable check below is skipped.
            var uiButton = ButtonNamed(command);
            // When no menu is active, ShownMenu is null and every button is refused.
            if (!shown.HasValue || !button.menus.Contains(shown.Value))
            {
                return Status("no " + command + " button on this screen");
            }
            if (uiButton != null && !uiButton.interactable)
            {
                return Status("the " + command + " button is disabled");
            }
            // The click sound plays before the press and is kept even when the press throws.
            button.click(AudioManager.instance);
            try
            {
                button.press();
            }
            catch (Exception e)
            {
                // As in Unity, a click handler's exception is logged and the game goes on.
                Debug.LogError(e.Message);
            }
            Host.Run(2);
            return Status(command);
        }
        // Button names are listed in the dictionary's insertion order.
        return Status("unknown command '" + line.Trim() + "' (buttons: " + string.Join(" ", buttons.Keys) + "; touches: tap left right up; wait S; online)");
    }

    /// <summary>
    /// Compares each GameObject name with spaces removed, ignoring case, so a button named "Sign
    /// In" answers the command "signin". Returns the first match, or null.
    /// </summary>
    static UnityEngine.UI.Button ButtonNamed(string command)
    {
        var service = PlayServiceManager.instance;
        return service.relatedButton.Concat(service.reverseRelatedButton)
            .FirstOrDefault(b => b.gameObject.name.Replace(" ", "").Equals(command, StringComparison.OrdinalIgnoreCase));
    }

    static MenuType? ShownMenu()
    {
        // Uses activeSelf, not activeInHierarchy, and takes the first active menu in array order.
        // UserInterfaceManager.ShowMenu keeps only one active.
        var menu = UserInterfaceManager.instance.menus.FirstOrDefault(m => m.gameObject.activeSelf);
        // Unity's object-to-bool test treats a missing menu as false, which gives null.
        return menu ? menu.type : (MenuType?)null;
    }

    /// <summary>What the game shows and did: one line per command.</summary>
    public static string Status(string what)
    {
        var game = GameManager.instance;
        var ui = UserInterfaceManager.instance;
        var service = PlayServiceManager.instance;
        var audio = AudioManager.instance.GetComponent<AudioSource>();
        // There is no ball before a game starts, so the line reads "ball -".
        var ball = UnityEngine.Object.FindObjectOfType<PlayerController>();
        var file = service.userFile;

        // The parts always appear in this order and are joined with " | ". When no menu is shown,
        // "menu " is followed by nothing.
        var parts = new List<string>
        {
            "> " + what,
            "menu " + ShownMenu(),
            $"score {game.GetScore()} coins {game.GetCoins()} jumps {game.GetJumps()} powers {game.GetPowers()} broken {game.GetBrokenObstacles()}",
            ball ? $"ball lane {Mathf.RoundToInt(ball.transform.position.x)} y {ball.transform.position.y:0.0} z {ball.transform.position.z:0.0}" : "ball -",
            file == null ? "file -" : $"file coins {file.GetCoins()} first {(file.IsItFirstTime() ? "yes" : "no")}",
            $"signed in {(service.IsSignedIn() ? "yes" : "no")} best {service.GetBestScore()}",
            "music " + (audio.clip ? audio.clip.name : "-"),
            "sounds " + (audio.played.Count > 0 ? string.Join(", ", audio.played.Select(c => c.name)) : "-"),
        };
        var store = StoreManager.instance.transform;
        // While the store has showcase children they are listed; otherwise the pieces ahead of the
        // ball are listed, and when there is neither, no line is added.
        if (store.childCount > 0) parts.Add("store " + string.Join(", ", Enumerable.Range(0, store.childCount).Select(i => store.GetChild(i).gameObject.name)));
        else if (ball) parts.Add("ahead " + Ahead(ball.transform.position.z));

        // Checked in this order; only the first active hint is reported.
        var hint = new[] { ui.tapAnim, ui.swipeRightAnim, ui.swipeLeftAnim, ui.swipeUpAnim }.FirstOrDefault(h => h.activeInHierarchy);
        if (hint) parts.Add("hint " + hint.name);
        var missions = ui.missionTexts.Where(t => t.text != "" && t.gameObject.activeInHierarchy).Select(t => t.text).ToList();
        if (missions.Count > 0) parts.Add("missions " + string.Join("; ", missions));
        // The notice is reported only while its panel is visible at all.
        if (ui.missionNotifyPanel.alpha > 0f) parts.Add("notice " + ui.missionNotifyText.text);
        if (Host.log.Count > 0) parts.Add("log " + string.Join("; ", Host.log));

        // Clearing both here is what makes the sounds and log of the next status cover only the
        // next command.
        audio.played.Clear();
        Host.log.Clear();
        return string.Join(" | ", parts);
    }

    /// <summary>The pool's pieces in use up to 12 units ahead of the ball.</summary>
    static string Ahead(float z)
    {
        // Takes the pool's active children in the window (z, z+12], nearest first, with "(Clone)"
        // removed from their names. For a ball at z 3, a piece at z 15 is listed but one at z 3 is
        // not.
        var pieces = PoolManager.instance.transform;
        var ahead = Enumerable.Range(0, pieces.childCount).Select(pieces.GetChild)
            .Where(t => t.gameObject.activeSelf && t.position.z > z && t.position.z <= z + 12f)
            .OrderBy(t => t.position.z)
            .Select(t => $"{t.gameObject.name.Replace("(Clone)", "")} lane {Mathf.RoundToInt(t.position.x)} z {t.position.z:0.0}")
            .ToList();
        return ahead.Count > 0 ? string.Join(", ", ahead) : "clear";
    }
}
