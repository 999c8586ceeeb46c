/*
 * Declares a delegate type that takes a TurnBasedMatch and a bool shouldAutoLaunch flag.
 */
namespace GooglePlayGames.BasicApi.Multiplayer {
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
