/*
 * Shared enums for level objects, game modes, power items, missions and menus, each marked
 * Serializable so Unity can store fields of these types.
 */
using UnityEngine;
using UnityEngine.UI;

#region Level Enums

/// <summary>
/// Entity rank.
/// </summary>
[System.Serializable] public enum ObstacleRank
{
    Normal = 0,
    HorizontalMover = 1,
    VerticalMover = 2,
};
     
/// <summary>
/// Entity size.
/// </summary>
[System.Serializable] public enum ObstacleSize
{
    Normal = 0,
    Tall = 1,
};

/// <summary>
/// Using gamemode. ( In saveable struct )
/// </summary>
[System.Serializable] public enum GameMode
{
    /// <summary>
    /// The values are explicit, so a stored mode keeps its number; renumbering would change what
    /// values already stored mean, and PlayServiceManager.ModeToBoard maps each of the three to a
    /// leaderboard.
    /// </summary>
    Easy = 0,
    Normal = 1,
    Hard = 2,
};

/// <summary>
/// Power item's feature.
/// </summary>
[System.Serializable] public enum PowerKind
{
    Attract = 0,
    Double = 1,
    Break = 2,
    Bonus = 3,
}

#endregion //Level Enums

#region UI Enums

/// <summary>
/// In-game mission variety.
/// </summary>
[System.Serializable] public enum MissionType
{
    CollectCoin = 0,
    JumpCount = 1,
    CollectPower = 2,
    BreakObstacle = 3,
}

/// <summary>
/// Menu whether it's in main or in game.
/// </summary>
[System.Serializable] public enum MenuType
{
    /// <summary>
    /// Each menu object carries one of these through UIMenuController.type.
    /// </summary>
    Main = 0,
    Over = 1,
    InGame = 2,
    Pause = 3,
    StorePlayerProducts = 4,
    GameModeSelection = 5,
    Credits = 6,
    Tutorial = 7,
}

#endregion //UI Enums
