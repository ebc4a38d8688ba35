using System;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace PortalBuilder.IDE
{
    #region IDEHelper Class

    /// <summary>
    /// Klasse beinhaltet mehrere Hilfsmethoden
    /// </summary>
    public sealed class IDEHelper
    {
        #region Publc Methods

        /// <summary>
        /// erzeugt ein Bitmap aus einem Assemblyeigenen Ressourcenstrom
        /// </summary>
        /// <param name="imagePath">steht die ImagePath des Bitmap innerhalb der RessourceDatei</param>
        /// <returns>liefert ein Bitmap zurück oder null</returns>
        public static Bitmap GetImageFromResources(string imagePath, Assembly asm)
        {
          
            Bitmap img = null; ;
            Stream s;
            try
            {
                // Matches by name suffix, so imagePath should include enough of the resource name
                // to be unique. With several matches, the first one listed wins.
                foreach (string res in asm.GetManifestResourceNames())
                {
                    if (res.EndsWith(imagePath))
                    {
                        s = asm.GetManifestResourceStream(res);
                        if (s != null)
                        {
                            img = new Bitmap(s); ;
                            break;
                        }
                    }
                }
            }
            catch { }
            // Any exception, including a null assembly or unreadable image data, ends in null
            // rather than being thrown.
            return img;
        }

        #endregion
    }

    #endregion
}
