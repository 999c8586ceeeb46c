/*
 * Declares a read-only contract for saved-game metadata: open state, filename, description, cover
 * image URL, total time played and last modified timestamp.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
    public interface ISavedGameMetadata {
        bool IsOpen {
            get;
        }
        string Filename {
            get;
        }
        string Description {
            get;
        }
        string CoverImageURL {
            get;
        }
        System.TimeSpan TotalTimePlayed {
            get;
        }
        System.DateTime LastModifiedTimestamp {
            get;
        }
    }
}
