/*
 * Declares an interface whose one method receives the ISavedGameMetadata chosen from conflicting
 * versions.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
    public interface IConflictResolver {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
