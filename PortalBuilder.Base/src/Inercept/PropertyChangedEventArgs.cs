/*
 * Event data for a completed property change, holding the property name and its old and new
 * values.
 */
using System;
namespace PortalBuilder.Base.Inercept
{
	/// <summary>
	/// Summary description for PropertyChangedEventArgs.
	/// </summary>
	public class PropertyChangedEventArgs : EventArgs, IDisposable
	{
		protected string m_Property = "";
		protected object m_OldValue;
		protected object m_NewValue;
		public PropertyChangedEventArgs(string property,object oldValue,object newValue)
		{
			m_Property = property;
			m_OldValue=oldValue;
			m_NewValue=newValue;
		}
		public string Property
		{
			get{return m_Property;}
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
		/// The finalizer and Dispose only drop the two value references; after Dispose, OldValue
		/// and NewValue return null while Property keeps its name.
		/// </summary>
		~PropertyChangedEventArgs()
		{
			Dispose();
		}
		public void Dispose()
		{
			m_NewValue=null;
			m_OldValue=null;	
		}
	}
}
