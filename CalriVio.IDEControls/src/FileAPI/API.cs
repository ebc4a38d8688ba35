using System;
using System.IO;

namespace CalriVio.IDEControls.FileAPI
{
    /// <summary>
    /// Shell-style file operation, done with System.IO so that it also runs where shell32 is absent.
    /// </summary>
    public static class API
    {
        public enum FosFunction : uint
        {
            FO_COPY = 0x0002
        }

        [Flags]
        public enum FofFlags : ushort
        {
            FOF_MULTIDESTFILES = 0x0001,
            FOF_NOCONFIRMATION = 0x0010
        }

        /// <summary>
        /// Copies each file of from to the matching entry of to (FOF_MULTIDESTFILES), or all of them
        /// to to[0]; a destination folder takes the source's file name. An existing file is replaced
        /// only with FOF_NOCONFIRMATION. Returns false when a copy fails.
        /// </summary>
        public static bool APIFileOperation(FosFunction function, string[] from, string[] to, IntPtr owner, FofFlags flags)
        {
            try
            {
                for (int i = 0; i < from.Length; i++)
                {
                    string dest = (flags & FofFlags.FOF_MULTIDESTFILES) != 0 ? to[i] : to[0];
                    if (Directory.Exists(dest))
                        dest = Path.Combine(dest, Path.GetFileName(from[i]));
                    string dir = Path.GetDirectoryName(dest);
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    File.Copy(from[i], dest, (flags & FofFlags.FOF_NOCONFIRMATION) != 0);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
