namespace GooglePlayGames
{
    /// <summary>
    /// Version number of the Google Play Games plugin for Unity.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// The version int.
        /// </summary>
        public const int VersionInt = 2321;

        /// <summary>
        /// The version string.
        /// </summary>
        public const string VersionString = "0.9.11";        

        /// <summary>
        /// The minimum compatible version of GooglePlayServices
        /// </summary>
        public const long MinGmsCoreVersionCode = 6111000;
    }
}
