namespace LocalClientSharedServices.Models
{
    public class LocalAppConstants
    {
        /// <summary>
        /// Windows
        /// </summary>
        public const string WINDOWS = "W";

        /// <summary>
        /// Linux
        /// </summary>
        public const string LINUX = "L";

        /// <summary>
        /// Mac
        /// </summary>
        public const string MAC = "M";

        /// <summary>
        /// Android
        /// </summary>
        public const string Android = "A";

        /// <summary>
        /// IOS
        /// </summary>
        public const string IOS = "I";
    }
}
