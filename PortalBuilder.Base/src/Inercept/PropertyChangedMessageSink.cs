/*
 * Raises change events around property setters through remoting-context interception.
 * PropertyChangedAttribute, placed on a context-bound class, adds a PropertyChangedProperty to the
 * new context at construction, and that property wraps each object in a
 * PropertyChangedMessageSink. On a setter call the sink reads the old value and asks the owner
 * through FirePropertyChanging whether to stop the change. Only when it is not stopped is the call
 * forwarded down the sink chain, after which the value actually stored is reported through
 * FirePropertyChanged.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;

namespace PortalBuilder.Base.Inercept
{

	/// <summary>
	/// One instance wraps one object and sits in front of the next sink in that object's chain.
	/// </summary>
	internal class PropertyChangedMessageSink : IMessageSink
	{
		private INotifyPropertyChange m_Owner;
		private IMessageSink m_NextSink;

		public PropertyChangedMessageSink (MarshalByRefObject owner, IMessageSink nextSink)
		{
			m_Owner    = owner as INotifyPropertyChange;
			m_NextSink = nextSink;

			// The intercepted object must implement INotifyPropertyChange; otherwise creating the
			// sink throws.
			if (m_Owner == null)
				throw new InvalidCastException("Object must implement: "+typeof(INotifyPropertyChange).ToString());
		}

		public IMessageCtrl AsyncProcessMessage (IMessage msg, IMessageSink replySink)
		{
			return m_NextSink.AsyncProcessMessage(msg, replySink);
		}

		public IMessageSink NextSink
		{
			get {return m_NextSink;}
		}

		public IMessage SyncProcessMessage (IMessage msg)
		{
			IMethodCallMessage call = msg as IMethodCallMessage;

			// Only synchronous calls are inspected, and indexers pass through. AsyncProcessMessage
			// passes calls straight through without events.
			if (call != null && m_Owner != null && call.MethodName.StartsWith("set_") && call.InArgCount == 1)
			{
				// Derives the property name from the setter name, e.g. "set_Title" gives "Title".
				string propName = call.MethodName.Substring(4);
				PropertyInfo propInfo = GetProperty(propName);
				object oldValue = propInfo.GetValue(m_Owner,null);
				object newValue = call.InArgs[0];
				bool propertyChanging = m_Owner.FirePropertyChanging(propName, oldValue, newValue);
				// A true result stops the change: an empty reply is returned, so the setter never
				// runs and no changed event fires.
				if (propertyChanging)
				{
					return new ReturnMessage(null, call);
				}
				else
				{
					IMessage retMsg = NextSink.SyncProcessMessage (msg);
					// Reads the value back after the setter has run, so a setter that alters its
					// input reports the value it actually stored.
					newValue = propInfo.GetValue(m_Owner,null);
					m_Owner.FirePropertyChanged(propName, oldValue, newValue);
					return retMsg;
				}
			}
			return NextSink.SyncProcessMessage (msg);
		}

		PropertyInfo GetProperty (string name)
		{
			return m_Owner.GetType().GetProperty(name);
		}
	}

	internal class PropertyChangedProperty : IContextProperty, IContributeObjectSink
	{
		public PropertyChangedProperty()
		{
		}
		public void Freeze (Context newContext)
		{
		}
		public bool IsNewContextOK (Context newCtx)
		{
			// Returns false when the new context carries no property under this name.
			if (newCtx.GetProperty(Name)==null)
				return false;
			return true;
		}
		public string Name
		{
			get{return "PropertyChanged";}
		}
		public IMessageSink GetObjectSink (MarshalByRefObject obj, IMessageSink nextSink)
		{
			return new PropertyChangedMessageSink (obj, nextSink);
		}
	}

	[AttributeUsage(AttributeTargets.Class,AllowMultiple=false)]
	public class PropertyChangedAttribute : ContextAttribute
	{
		public PropertyChangedAttribute(): base("PropertyChange")
		{
		}
		public override void GetPropertiesForNewContext (IConstructionCallMessage ctorMsg)
		{
			base.GetPropertiesForNewContext(ctorMsg);
			// Registering the property here is what makes each new object of the attributed class
			// get a PropertyChangedMessageSink.
			ctorMsg.ContextProperties.Add (new PropertyChangedProperty());
		}
		public override bool IsNewContextOK (Context newCtx)
		{
			if (newCtx.GetProperty(Name)==null)
				return false;
			return true;
		}
	}
}
