/*
 * Lists three choices: longest playtime, the original version or the unmerged version.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
    public enum ConflictResolutionStrategy {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged,
    }
}
