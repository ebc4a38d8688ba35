/*
 * Event data for a pending property change, holding the name, the old value, the proposed value
 * and a Cancel flag that starts as false.
 */
using System;

namespace PortalBuilder.Base.Inercept
{
	/// <summary>
	/// Summary description for OnPropertyChangingEventArgs.
	/// </summary>
	public class PropertyChangingEventArgs : EventArgs, IDisposable
	{
		protected string m_Property = "";
		protected bool m_Cancel=false;
		protected object m_OldValue;
		protected object m_NewValue;
		public PropertyChangingEventArgs(string property,object oldValue,object newValue)
		{
			m_Property = property;
			m_OldValue = oldValue;
			m_NewValue = newValue;
			
		}
		public string Property
		{
			get{return m_Property;}
		}
		/// <summary>
		/// Cancel is writable, so code holding these args can set it after they are created.
		/// </summary>
		public bool Cancel
		{
			get{return m_Cancel;}
			set{m_Cancel=value;}
		}
		public object OldValue
		{
			get{return m_OldValue;}
		}
		public object NewValue
		{
			get{return m_NewValue;}
		}
		/// <summary>
		/// As with the changed args, disposal clears only the two value references.
		/// </summary>
		~PropertyChangingEventArgs()
		{
			Dispose();
		}
		public void Dispose()
		{
			m_NewValue = null;
			m_OldValue = null;	
		}
	}
}
