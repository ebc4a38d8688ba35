/*
 * Contract for add-in handling, configured by a file extension, a path and a list of directories
 * to skip. ReadAddins and BuildAddins are its two steps, Addins exposes the result, and text
 * messages go out through OnSendMessage.
 */
namespace PortalBuilder.Base
{
    using System.Collections.Generic;
    using System.Collections;
    using PortalBuilder.Base;

    public delegate void SendMessageEventHandler(string msg);

    #region public interface IPortalAddinManager

    public interface IPortalAddinManager
    {
        string AddinExtension { get;set;}
        string AddinPath { get; set;}
        ArrayList Addins { get;}
        void ReadAddins();
        void BuildAddins();
        event SendMessageEventHandler OnSendMessage;
        void SendMessage(string msg);

        List<string> SkipDirectories { get;}
        
    }

    #endregion
}
