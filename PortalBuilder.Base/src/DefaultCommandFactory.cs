/*
 * Maps command IDs to command types and creates a fresh command instance for each request.
 * AddCommand registers or replaces a type after checking that it implements ICommand.
 * CreateCommand instantiates the type through its public parameterless constructor and fills in
 * Owner and CommandID. ExecudeCommand does both steps and returns whatever Run returns.
 */
using System;
using System.Collections;

namespace PortalBuilder.Base
{
    public class DefaultCommandFactory : ICommandFactory
    {
        private Hashtable m_Commands = new Hashtable();
        public DefaultCommandFactory() { }
        #region ICommandFactory Members

        public ICommand CreateCommand(string commandID, object owner)
        {
            Type commandType = null;
            ICommand cmd = null;
            // The Hashtable indexer gives null for an unknown ID, which leads to the exception
            // below; a null ID throws ArgumentNullException instead.
            commandType = (Type)m_Commands[commandID];

            if (commandType == null)
                throw new Exception(string.Format("Command with ID: {0} , could not be found!", commandID));

            cmd = (ICommand)Activator.CreateInstance(commandType);
            cmd.Owner = owner;
            cmd.CommandID = commandID;
            
            return (cmd);
        }

        public object ExecudeCommand(string commandID, object owner)
        {
            object res = null;
            ICommand cmd = null;

            try
            {
                cmd = this.CreateCommand(commandID, owner);

                if (cmd != null)
                {
                    res = cmd.Run();
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                cmd = null;
            }

            return res;
        }

        public void AddCommand(string commandID, Type commandType)
        {
            // The second argument makes the match on the interface name ignore case.
            Type intf = commandType.GetInterface(typeof(ICommand).ToString(), true);

            if (intf == null)
            {
                throw new Exception(string.Format("Type: {0} must implement ICommand interface!", commandType.ToString()));
            }

            // Registering an ID again replaces its type, so the last registration wins.
            if (m_Commands.ContainsKey(commandID))
            {
                m_Commands[commandID] = commandType;
            }
            else
            {
                m_Commands.Add(commandID, commandType);
            }
        }

        #endregion
    }
    
}
