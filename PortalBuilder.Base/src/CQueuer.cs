using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using PortalBuilder.Base;


namespace PortalBuilder.Base
{
	/// <summary>
	/// Generic queuer class
	/// </summary>
	/// <typeparam name="TObj"></typeparam>
	public class CQueuer<TObj> : IDisposable
	{
		#region members

		/// <summary>
		/// Runs OnQue for each queued item on one background thread. The queue and both events
		/// exist only between Start and Stop, so AddQue outside that window drops the item.
		/// </summary>
		protected System.Threading.Thread m_Thread;
		private System.Threading.AutoResetEvent m_StopEvent = null;
		private System.Threading.AutoResetEvent m_QueEvent = null;
		protected System.Threading.ThreadPriority m_ThreadPriority;

		protected string m_Name = "QUEUER_THREAD";

		/// <summary>
		/// Ctor
		/// </summary>
		public CQueuer()
		{
		}

		/// <summary>
		/// Ctor with parameter
		/// </summary>
		public CQueuer(System.Threading.ThreadPriority thredPriority)
		{
			m_ThreadPriority = thredPriority;
		}

		/// <summary>
		/// Ctor with parameters
		/// </summary>
		/// <param name="name">name of the thread for debuging</param>
		public CQueuer(System.Threading.ThreadPriority thredPriority, string name)
			: this(thredPriority)
		{
			m_Name = name;
		}

		/// <summary>
		/// Select queues
		/// </summary>
		protected Queue<TObj> m_Queue;

		/// <summary>
		/// Dtor
		/// </summary>
		~CQueuer()
		{
			// The finalizer stops the thread and ignores any error, because exceptions must not
			// escape a finalizer.
			try
			{
				Stop();
			}
			catch (Exception ex) { }
		}

		#endregion

		/// <summary>
		/// On que event
		/// </summary>
		public event QueuerEventHandler<TObj> OnQue;

		#region methods

		/// <summary>
		/// Start thread
		/// </summary>
		public void Start()
		{
			if (m_Thread == null)
			{
				Thread thread = new System.Threading.Thread(new ThreadStart(OnThread));
				thread.Priority = m_ThreadPriority;
				thread.Name = m_Name;

				AutoResetEvent cancelEvent = new System.Threading.AutoResetEvent(false);
				AutoResetEvent queEvent = new System.Threading.AutoResetEvent(false);

				m_Queue = new Queue<TObj>();

				// The events are stored before thread.Start, so OnThread never sees null wait
				// handles.
				m_StopEvent = cancelEvent;
				m_QueEvent = queEvent;

				thread.Start();

				m_Thread = thread;
			}
		}


		/// <summary>
		/// Stop Thread
		/// </summary>
		public void Stop()
		{
			if (m_Thread != null)
			{

				if (m_StopEvent != null)
				{
					m_StopEvent.Set();
				}

				// Waits up to 500 ms for a clean exit, then aborts the thread if it is still
				// running.
				m_Thread.Join(500);

				if (m_Queue != null)
				{
					m_Queue.Clear();
				}

				AutoResetEvent stopEvent = m_StopEvent, queEvent = m_QueEvent;
				m_StopEvent = null;
				m_QueEvent = null;
				m_Queue = null;


				if (m_Thread.IsAlive)
				{
					m_Thread.Abort();
				}
				m_Thread = null;
				stopEvent.Close();
				queEvent.Close();
			}
		}

		/// <summary>
		/// This function implements the sent thread
		/// </summary>
		private void OnThread()
		{
			try
			{
				// Index 0 is the stop event. WaitAny returns the lowest signalled index, so a stop
				// request wins over pending work.
				WaitHandle[] waitEvenets = new WaitHandle[2] { m_StopEvent, m_QueEvent };

				while (true)
				{
					int index = WaitHandle.WaitAny(waitEvenets);
					if (index == 0)
						break;

					bool drained = false;
					// An auto-reset event can merge several Sets into one wake-up, so each wake
					// drains the queue until Dequeue throws on empty. An exception from a handler
					// drops only its own item; the drain goes on with the rest.
					while (!drained)
					{
						try
						{
							TObj data;
							lock (m_Queue)
							{
								data = m_Queue.Dequeue();
							}
							if (OnQue != null)
							{
								// The handler runs on the queue thread, not the UI thread.
								this.OnQue(this, data);
							}
						}
						catch (InvalidOperationException er)
						{
							// Dequeue throws this on an empty queue; a handler's own one does not end the drain.
							drained = m_Queue == null || m_Queue.Count == 0;
						}
						catch (Exception ex)
						{
							drained = m_Queue == null;
						}
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
		#endregion

		/// <summary>
		/// Add item in queue
		/// </summary>
		public virtual void AddQue(TObj o)
		{
			if (m_Thread != null && m_Queue != null)
			{
				lock (m_Queue)
				{
					m_Queue.Enqueue(o);
					// Set is called inside the lock, so the signal always follows the enqueue it
					// announces.
					m_QueEvent.Set();
				}
			}
		}

		/// <summary>
		/// Clear queue
		/// </summary>
		public void ClearQue()
		{
			if (m_Queue != null)
			{
				lock (m_Queue)
				{
					m_Queue.Clear();
				}
			}
		}


		public virtual void Dispose()
		{
			try
			{
				ClearQue();
				Stop();
			}
			catch (Exception ex) { }
		}

	}
}
