using System;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate to handle receiving invitations while the app is already running.
    /// </summary>
    /// <remarks>If a user accepts an invitation while the app is running, then the invitation
    /// received listener will be called.  The handler of the event is responsible for
    /// asking the user for confirmation.
    /// </remarks>
    /// <param name="invitation">Invitation.</param>
    /// <param name="shouldAutoAccept">If <c>true</c>, then the user has opted to
    /// automatically accept all invitations.  In this case,
    /// it is not required for the handler to ask for confirmation.
    /// </param>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
