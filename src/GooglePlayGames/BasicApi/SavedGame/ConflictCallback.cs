/*
 * Declares a callback type that receives a resolver plus two metadata-and-bytes pairs, one
 * original and one unmerged.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);
}
