/*
 * String keys naming toolbox groups. The constant names and values do not always match in form, so
 * compare through the constants rather than spelled-out strings.
 */
namespace PortalBuilder.IDE
{
    public class ToolboxGroups
    {
        #region Public Const Fields

        public const string STATIC_CONTROLS_GROUP = "STATIC_GROUP";
        public const string ACTION_CONTROLS_GROUP = "ACTION_GROUP";
        public const string EDIT_CONTROLS_GROUP = "EDIT_GROUP";
        public const string UPLOAD_CONTROLS_GROUP = "UPLOAD_GROUP";
        public const string DATA_CONTROLS_GROUP = "DATA_GROUP";
        /// <summary>
        /// This value and the layout value carry an STR_ prefix that the others lack.
        /// </summary>
        public const string VIEW_CONTROLS_GROUP = "STR_VIEW_GROUP";
        public const string LAYOUT_FRAMES_GROUP = "STR_PAGE_LAYOUT";

        #endregion
    }
}
