// Stand-in for the HASP HL key's API (Aladdin.HASP), a device driver's library that is not to be
// had here. It finds no key: every login answers HaspNotFound, so nothing is licensed through it.
// Only the members that PortalBuilder's HASPHLService calls. Compiled into PortalBuilder.exe.
namespace Aladdin.HASP
{
    internal enum HaspStatus
    {
        StatusOk = 0,
        HaspNotFound = 7,
        SystemError = 500
    }

    internal enum FeatureOptions
    {
        Default = 0,
        NotRemote = 1
    }

    internal enum HaspFiles
    {
        Main = 0
    }

    internal class HaspFeature
    {
        private int m_ProgNum;

        private HaspFeature(int progNum)
        {
            m_ProgNum = progNum;
        }

        public static HaspFeature ProgNumDefault
        {
            get { return new HaspFeature(0); }
        }

        public static HaspFeature FromProgNum(int progNum)
        {
            return new HaspFeature(progNum);
        }

        public bool SetOptions(FeatureOptions add, FeatureOptions remove)
        {
            return true;
        }
    }

    internal class Hasp
    {
        public const string UpdateInfo = "<haspformat format=\"updateinfo\"/>";

        public Hasp(HaspFeature feature)
        {
        }

        /// <summary>
        /// Ignores the vendor code; the real library logs in and answers StatusOk when a matching
        /// key is attached.
        /// </summary>
        public HaspStatus Login(string vendorCode)
        {
            return HaspStatus.HaspNotFound;
        }

        /// <summary>
        /// Always false here; in the real library it reports an open session.
        /// </summary>
        public bool IsLoggedIn()
        {
            return false;
        }

        public HaspStatus Logout()
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspFile GetFile(HaspFiles file)
        {
            return new HaspFile();
        }

        public static HaspStatus Update(string update, ref string acknowledge)
        {
            return HaspStatus.HaspNotFound;
        }
    }

    internal class HaspFile
    {
        private int m_FilePos;

        public int FilePos
        {
            get { return m_FilePos; }
            set { m_FilePos = value; }
        }

        public HaspStatus FileSize(ref int size)
        {
            size = 0;
            return HaspStatus.HaspNotFound;
        }

        public HaspStatus Read(ref byte value)
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspStatus Write(byte value)
        {
            return HaspStatus.HaspNotFound;
        }
    }
}
