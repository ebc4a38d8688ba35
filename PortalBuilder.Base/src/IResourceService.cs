/*
 * Contract for looking up strings, bitmaps and icons by id. It also loads resource files, with
 * ResourceFileTypeEnum giving the kind of each file.
 */
namespace PortalBuilder.Base
{
    using System.Drawing;

    /// <summary>
    /// Tells LoadResourceFile whether a file holds images or strings.
    /// </summary>
    public enum ResourceFileTypeEnum
    {
        Images,
        Strings
    }

    public interface IResourceService
    {

        #region public string GetString(string id);

        string GetString(string id);
    
        #endregion

        #region public Bitmap GetBitmap(string id);

        Bitmap GetBitmap(string id);
    
        #endregion

        #region public Icon GetIcon(string id);

        Icon GetIcon(string id);
    
        #endregion

        #region public void LoadResourceFile(string path, ResourceFileTypeEnum resType);

        void LoadResourceFile(string path, ResourceFileTypeEnum resType);
    
        #endregion
    }
}
