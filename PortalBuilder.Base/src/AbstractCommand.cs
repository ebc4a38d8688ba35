/*
 * Base for commands created by DefaultCommandFactory. The factory builds a subclass through its
 * parameterless constructor and sets Owner and CommandID before it calls Run, whose return value
 * becomes the factory's result.
 */
using System;

namespace PortalBuilder.Base
{
    public abstract class AbstractCommand : ICommand, IDisposable
    {
        protected object m_Owner;
        protected string m_CommandID;

        public AbstractCommand()
        {
        }

        #region ICommand Members

        public virtual object Owner
        {
            get
            {
                return m_Owner;
            }
            set
            {
                m_Owner = value;
            }
        }

        public virtual string CommandID
        {
            get
            {
                return m_CommandID;
            }
            set
            {
                m_CommandID = value;
            }
        }

        /// <summary>
        /// Dispose and the finalizer only drop the owner reference; no other state is released
        /// here.
        /// </summary>
        public void Dispose()
        {
            m_Owner = null;
        }

        public abstract object Run();

        #endregion

        ~AbstractCommand()
        {
            m_Owner = null;
        }

        
    }
}
