/*
 * Exception whose message is always the fixed licence-refusal text with the constructor argument
 * inserted at its placeholder.
 */
using System;

namespace PortalBuilder.Base.License
{
    #region Custom using
    #endregion
    public class LicenseException : Exception
    {
        #region Constructors        
        /// <summary>
        /// Without an argument the placeholder gets a generic phrase, so the message names no
        /// specific program.
        /// </summary>
        public LicenseException()
            : base(String.Format(STR_LICENSE_EXPIRED, "this program!"))
        { }

        public LicenseException(String msg)
            : base(String.Format(STR_LICENSE_EXPIRED, msg))
        { }
        #endregion
        #region Fields:Private

        private static String STR_LICENSE_EXPIRED =
            "Sorry, but you don't have license to run {0}\n" +
            "For licensing information visit:\n" +
            " http://www.vendor.example";
        #endregion
    }
}
