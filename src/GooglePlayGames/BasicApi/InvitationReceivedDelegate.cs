/*
 * Declares a delegate type that takes an Invitation and a bool shouldAutoAccept flag.
 */
namespace GooglePlayGames.BasicApi {
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
