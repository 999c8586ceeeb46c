/*
 * Lists selection UI outcomes; a selected game or a closed UI is positive, and each error is
 * negative.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
    public enum SelectUIStatus {
        SavedGameSelected = 1,
        UserClosedUI = 2,
        InternalError = -1,
        TimeoutError = -2,
        AuthenticationError = -3,
        BadInputError = -4,
    }
}
