namespace PortalBuilder.Base
{
    using System;

    /// <summary>
    /// The LogLevelEnum enum - Enum for the log level(more log level -> more messages are shown)
    /// </summary>
    [Flags]
    public enum LogLevelEnum
    {
        /// <summary>
        /// The Debug level
        /// </summary>
        Debug = 1,

        /// <summary>
        /// The Info level
        /// </summary>
        Info = 2,

        /// <summary>
        /// The Success level
        /// </summary>
        Success = 4,

        /// <summary>
        /// The Warning level
        /// </summary>
        Warning = 8,

        /// <summary>
        /// The Error level
        /// </summary>
        Error = 16,

        /// <summary>
        /// The Fatal level
        /// </summary>
        Fatal = 32,

        /// <summary>
        /// The All level, everything is shown
        /// </summary>
        All = 65535
    }
}
