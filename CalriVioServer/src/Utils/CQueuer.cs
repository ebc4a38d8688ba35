/*
 * Hands queued objects to OnQue one at a time on a single low-priority STA worker. Start creates
 * the thread, both events and the queue together. AddQue enqueues under a lock and signals; the
 * worker, when woken, keeps dequeuing and calling OnQue until Dequeue fails on an empty queue.
 * Stop signals the stop event, joins the worker and discards what is still queued. AddQue before
 * Start or after Stop is ignored.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;

namespace CalriVio.Server.Utils
{
	public class QueuerEventArgs:EventArgs
	{
		private object m_Que;

		public QueuerEventArgs(object Que)
		{
			m_Que = Que;
		}

		public object Que
		{
			get
			{
				return m_Que;
			}
		}
	}

	public class CQueuer
	{
		private Thread m_Thread = null;
		private AutoResetEvent m_StopEvent = null;
        private AutoResetEvent m_QueEvent = null;
        private Queue m_Queue = null;

		public event QueuerEventHandler OnQue;

        public CQueuer() { }
        ~CQueuer()
        {
            try { Stop(); }
            catch (Exception) { }
        }
        public void Start()
        {
            if (m_Thread == null)
            {
                Thread NTh = new Thread(new ThreadStart(this.OnThread));
                NTh.SetApartmentState(ApartmentState.STA);
                NTh.Priority = ThreadPriority.Lowest;
                NTh.Name = "QUEUER_THREAD";
                AutoResetEvent NStop = new AutoResetEvent(false);
                AutoResetEvent NEvent = new AutoResetEvent(false);
                Queue NQueue = new Queue();
                m_Thread = NTh;
                m_StopEvent = NStop;
                m_QueEvent = NEvent;
                m_Queue = NQueue;
                NTh.Start();
            }
        }
        /// <summary>
        /// Must not run on the worker thread, since Join would wait on itself. The stop event is
        /// only checked between drains, so Stop waits for a running handler to finish.
        /// </summary>
        public void Stop()
        {
            if (m_Thread != null)
            {
                if (m_StopEvent != null)
                    m_StopEvent.Set();
                m_Thread.Join();
                if (m_Thread.IsAlive)
                    m_Thread.Suspend();
                if (m_Queue != null)
                    m_Queue.Clear();
                m_StopEvent = null;
                m_QueEvent = null;
                m_Thread = null;
                m_Queue = null;
            }
        }

		private void OnThread()
		{
			try
			{
				bool End = false;
				while (true)
				{
					int Index = WaitHandle.WaitAny(new AutoResetEvent[2]{m_StopEvent, m_QueEvent});
					if (Index == 0)
						break;
					End = false;
					while(!End)
					{
						try 
						{
							object O = null;
							lock (m_Queue)
							{
								O = m_Queue.Dequeue();
							}
							if (OnQue != null)
								OnQue(this, new QueuerEventArgs(O));
						}
						catch(Exception e) 
						{
							// Both an empty queue and a failing handler end the drain here, with
							// an event-log entry. Items left behind wait for the next signal.
							End = true;
							EventLog.WriteEntry("Queuer", "On Que Thread Error "+e.ToString());
						}
					}
				}
			}
			catch (Exception E)
			{
				EventLog.WriteEntry("Queuer", "On Que Thread Error "+E.ToString());
			}
		}

		public void AddQue(object o)
		{
			if (m_Thread != null && m_Queue != null)
			{
				lock (m_Queue)
				{
					m_Queue.Enqueue(o);
					m_QueEvent.Set();
				}
			}
		}
	}
}
