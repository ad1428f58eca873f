namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A delegate that handles an invitation when it comes in.
    /// </summary>
    /// <param name="invitation">The incoming invitation.</param>
    /// <param name="shouldAutoAccept">
    /// Whether this invitation should be auto accepted.
    /// This is usually due to the user choosing to accept
    /// the invitation first and then entering the game
    /// (rather than entering the game first and then
    /// accepting the invitation from in-game UI). When
    /// <c>true</c>, the invitation should be automatically
    /// accepted by calling one of the respective methods for
    /// the given type of invitation (e.g., for real-time
    /// multiplayer, call
    /// <code>PlayGamesPlatform.Instance.RealtimeMultiplayer.AcceptInvitation</code>.
    /// </param>
    public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
