namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A delegate that handles a match.
    /// </summary>
    /// <param name="match">The match to process.</param>
    /// <param name="shouldAutoLaunch">
    /// Whether this match is one where the user has
    /// explicitly taken action to enter (as opposed to
    /// just being receiving a request that can optionally
    /// accepted).  When <c>true</c>, the recipient should
    /// immediately start the game represented by the match,
    /// such as for typical auto-match scenarios.
    /// </param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
