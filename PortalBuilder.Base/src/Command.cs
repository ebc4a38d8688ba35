using System;

namespace PortalBuilder.Base
{
    /// <summary>
    /// ICommand interface defines
    /// the interface used for all Command objects
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Gets or sets the owner of the command.
        /// </summary>
        object Owner { get; set; }

        /// <summary>
        /// The key under which ICommandFactory.AddCommand registers a command type, and which
        /// CreateCommand and ExecudeCommand take to create it. Owner is the object passed with that
        /// ID when the command is created.
        /// </summary>
        string CommandID { get; set; }
        /// <summary>
        /// Runs the current command
        /// </summary>
        object Run();
    }

    /// <summary>
    /// ICommand factory creates Command based on unique CommandID.
    /// </summary>
    public interface ICommandFactory
    {
        /// <summary>
        /// Creates the Command associated with the CommandID
        /// </summary>
        /// <param name="commandID">unique CommandID</param>
        /// <param name="owner">owner object</param>
        /// <returns>Created Command</returns>
        ICommand CreateCommand(String commandID, object owner);

        /// <summary>
        /// Creates and executes the command.
        /// </summary>
        /// <param name="commandID">The command ID.</param>
        /// <returns></returns>
        Object ExecudeCommand(String commandID, Object owner);

        /// <summary>
        /// Adds the command with its corresponding type
        /// </summary>
        /// <param name="commandID">The command ID.</param>
        /// <param name="commandType">Type of the command.</param>
        void AddCommand(String commandID, Type commandType);

    }

}
