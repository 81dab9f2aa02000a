namespace GooglePlayGames
{
    /// <summary>
    /// Compile-time constants are copied into callers at build time, so changing one means
    /// rebuilding its users. VersionKey follows VersionKeyU5, so editing that key changes both.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// The version key of the C++ SDK currently in use.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        /// <summary>
        /// The version key of the Unity 5 support in use.
        /// </summary>
        public const string VersionKeyU5 = "00915";

        /// <summary>
        /// The version of the Play Games plugin for Unity in integer notation.
        /// </summary>
        public const int VersionInt = 2325;

        /// <summary>
        /// The version of the Play Games plugin for Unity in string notation.
        /// </summary>
        public const string VersionString = "0.9.15";

        /// <summary>
        /// The version key of this plugin.
        /// </summary>
        public const string VersionKey = VersionKeyU5;

        /// <summary>
        /// The minimum Google Play Services version code.
        /// </summary>
        public const int MinGmsCoreVersionCode = 0;
    }
}
