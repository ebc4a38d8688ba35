using System;
using System.Windows.Forms;

namespace PortalBuilder.Base
{
	/// <summary>
	/// Database provider base class
	/// </summary>
	[Serializable]
	public abstract class AbstractDBProvider : MarshalByRefObject, IDBProvider, IDisposable, IDBHostProvider
	{
		/// <summary>
		/// Base for database providers. The host is exposed only through IDBHostProvider, so it is
		/// reached by casting to that interface.
		/// </summary>
		protected string m_Name = string.Empty;
		protected string m_Description = string.Empty;
		/// <summary>
		/// Nothing in this class sets it. IsInitalized stays false unless a derived class sets this
		/// field.
		/// </summary>
		protected bool m_IsInitialized = false;

		private IDBProviderHost m_DBProviders;

		/// <summary>
		/// Ctor
		/// </summary>
		public AbstractDBProvider()
		{
		}


		/// <summary>
		/// Implementation of IDBProvider.Name
		/// </summary>
		public string Name
		{
			get { return m_Name; }
		}

		/// <summary>
		/// Implementation of IDBProvider.IsInitalized
		/// </summary>
		public bool IsInitalized
		{
			get { return m_IsInitialized; }
		}

		/// <summary>
		/// Implementation of IDBProvider.Descripton
		/// </summary>
		public string Descripton
		{
			get { return m_Description; }
		}

		/// <summary>
		/// Implement IDisposable
		/// </summary>
		public virtual void Dispose()
		{

		}

		/// <summary>
		/// IDBHostProvider.DBProviders
		/// </summary>
		IDBProviderHost IDBHostProvider.DBProviders
		{
			get { return m_DBProviders; }
			set { m_DBProviders = value; }
		}

		#region IDBProvider Members

		/// <summary>
		/// Derived providers read their settings from config here.
		/// </summary>
		public abstract void Initialize(ConfigCollection config);

		#endregion
	}
}
