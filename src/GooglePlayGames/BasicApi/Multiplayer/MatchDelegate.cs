using System;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Delegate to receive updates on matches while the application is
    /// running.
    /// </summary>
    /// <remarks>
    /// Invitations received while the app is already running are given
    /// to the client via the <c>OnMatchFound</c> delegate.  The
    /// <paramref name="shouldAutoLaunch"/> parameter will be set to <c>true</c>
    /// if the user has chosen to automatically accept invitatioins.  Implementations
    /// of the MatchDelegate should check this value before giving the user a chance
    /// to accept or decline an invitation.
    /// </remarks>
    /// <param name="match">Match available.</param>
    /// <param name="shouldAutoLaunch">If true, match can be joined without getting
    /// the user's confirmation.  This result happens if the user presses the
    /// "autoaccept" notification in the notification area.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
