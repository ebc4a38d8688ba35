/*
 * Static access point to the application's ICommandFactory. The getter creates a
 * DefaultCommandFactory under a lock on first use. The setter swaps in another factory, or null,
 * in which case the next get creates a new default.
 */
namespace PortalBuilder.Base
{
    public sealed class oXCommndFactory
    {
        static private object lockObj = new object();
        static private ICommandFactory m_Factory = null;
        
        private oXCommndFactory() { }

        public static ICommandFactory Factory
        {
            get 
            {
                lock (lockObj)
                {
                    if (m_Factory == null)
                    {
                        m_Factory = new DefaultCommandFactory();
                    }
                }
                return m_Factory; 
            }
            set 
            {
                m_Factory = value; 
            }
        }
    }
}
