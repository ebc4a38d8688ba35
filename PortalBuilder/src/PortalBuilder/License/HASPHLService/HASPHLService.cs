/*
 * Guards licensed features with a HASP hardware key and handles key update exchanges. isLicense
 * checks a feature number once and, on success, records it and starts one low-priority thread that
 * a 3-second timer wakes to recheck every recorded number through CheckHASP_ID. When a recheck
 * fails, LicenseGUIService is asked to prompt for the key; if it returns false or throws, the
 * process is killed. CheckHASP_ID is serialized by m_Mutex and keeps no session open, so
 * InitilizeService must run first to create the mutex and read the vendor code.
 */
using System;

namespace PortalBuilder.License.HASPHLService
{
	using PortalBuilder.Base;
	using PortalBuilder.Base.License;

	using PortalBuilder.License.LicenseGUIService;

	using Aladdin.HASP;

	using System.Threading;
	using System.Collections;

	using System.Diagnostics;


	internal class HASPHLService : AbstractService
	{
		#region Private Membada

		/// <summary>
		/// Session used only inside CheckHASP_ID while the mutex is held, and reset to null
		/// afterwards.
		/// </summary>
		private Hasp m_Hasap;
		private Mutex m_Mutex;
		/// <summary>
		/// Result of the most recent CheckHASP_ID call from any thread.
		/// </summary>
		private bool m_isLicense = false;

		private Thread m_CheckHaspThread;
		private System.Threading.Timer m_RefreshTimer;
		/// <summary>
		/// Feature numbers rechecked by the thread; created in StartCheckHaspThread and guarded by
		/// locking the list itself.
		/// </summary>
		private ArrayList  m_HASPIDList;

		/// <summary>
		/// Set by the timer to start a recheck pass; m_StopEvent is set by StopCheckHaspThread to
		/// end the thread.
		/// </summary>
		private AutoResetEvent m_StartEvent;
		private AutoResetEvent m_StopEvent;
		#endregion

		public HASPHLService()
		{
		}

		#region Destroy Method
		~HASPHLService()
		{
			// Stops the recheck thread and timer if the object is collected without being
			// unloaded.
			UnloadService();
		}

		public override void InitilizeService(ConfigCollection config)
		{
			m_IsInitalized = true;
			m_Mutex = new Mutex();
			VendorCode.ReadVendorCode();
		}

		public override void UnloadService()
		{
			base.UnloadService();
			StopCheckHaspThread();
		}

		public override void Dispose()
		{
			base.Dispose();
			StopCheckHaspThread();
		}
		#endregion

		public bool isLicense(LicenseRequstAtribute licenseReqAtribute)
		{
			if(licenseReqAtribute == null || !licenseReqAtribute.RequestLicense)
			{
				return true;
			}

			bool lic = false;
			try
			{
				// A failed first check neither records the ID nor starts the thread.
				lic = CheckHASP_ID(licenseReqAtribute.HASP_ID);
				if(lic)
				{
					// Must run before the lock, because the list it locks is created there on the
					// first successful check; later calls return early and keep the same list.
					StartCheckHaspThread();
					lock(m_HASPIDList)
					{
						// Duplicates are not filtered, so an ID added twice is checked twice in
						// every pass.
						m_HASPIDList.Add(licenseReqAtribute.HASP_ID);
					}
				}
			}
			catch(Exception)
			{
				lic = false;
			}
			return lic;
		}

		public bool CheckHASP_ID(int haspID)
		{
			m_Mutex.WaitOne();
			bool retVal = false;
			try
			{
				HaspFeature feature = HaspFeature.FromProgNum(haspID);
				// Applies the NotRemote option to this feature before logging in.
				feature.SetOptions(FeatureOptions.NotRemote,0);
				m_Hasap = new Hasp(feature);
				HaspStatus status = m_Hasap.Login(VendorCode.Code);
				if(status == HaspStatus.StatusOk)
				{
					retVal = true;
				}
				else
				{
					retVal = false;
				}
			}
			catch(Exception)
			{
				retVal = false;
			}
			finally
			{
				// Logs out straight away, so the check only proves the key was present at this
				// moment and leaves no session behind.
				if(m_Hasap != null && m_Hasap.IsLoggedIn())
				{
					m_Hasap.Logout();
				}
				m_Hasap = null;
				m_isLicense = retVal;
			}

			m_Mutex.ReleaseMutex();

			return m_isLicense;
		}

		public string Hasap_C2V()
		{
			string id = string.Empty;
			Hasp hasp = null;
			try
			{
				// Uses the default feature, so the result does not depend on which feature numbers
				// were recorded.
				hasp = new Hasp(HaspFeature.ProgNumDefault);
				HaspStatus status =	hasp.Login(VendorCode.Code);

				if ( status == HaspStatus.StatusOk ) 
				{ 
					// Fills id with the key's update information; any failure gives an empty
					// string instead.
					status = hasp.GetSessionInfo( Hasp.UpdateInfo, ref id ); 

					if ( status != HaspStatus.StatusOk ) 
					{ 
						id = string.Empty;
					} 
				}
			}
			catch(Exception)
			{
				id = string.Empty;
			}
			finally
			{
				if(hasp!= null && hasp.IsLoggedIn())
				{
					hasp.Logout();
				}
				hasp = null;
			}
			return id;
		}

		public bool Hasap_V2C(string haspV2C)
		{
			bool status = false;
			string info = " " ;
			HaspStatus stat = HaspStatus.SystemError;
			try
			{
				// Returns true only when the update reports StatusOk; any other status or
				// exception gives false.
				stat = Hasp.Update( haspV2C, ref info );
				if (stat == HaspStatus.StatusOk)
				{
					status = true;
				}
			}
			catch (Exception)
			{
				stat = HaspStatus.SystemError;
			}
			finally
			{
				if ( info == null ) 
				{ 
					info = string.Empty;
				}
				string	stats = string.Format("STATUS:{0} \n Acknowledge information:\n  {1}",stat,info);
			}
			return status;
		}

		public string Hasap_C2V(byte[] featureIDs)
		{
			// With no IDs nothing is written and the plain update information is returned.
			if(featureIDs == null || featureIDs.Length == 0)
			{
				return Hasap_C2V();
			}

			int	size = 0;
			string id = string.Empty;

			Hasp hasp = null;
			try
			{
				hasp = new Hasp(HaspFeature.ProgNumDefault);
				HaspStatus status = hasp.Login(VendorCode.Code);

				if(status != HaspStatus.StatusOk)
				{
					// The finally block still runs on this early return, so a session is never
					// left open.
					return id;
				}

				HaspFile file = hasp.GetFile( HaspFiles.Main );

				byte	end1 = 0;
				byte	end2 = 255;        
				file.FileSize( ref size );

				// The file position is not reset between IDs, so each scan resumes where the
				// previous one stopped; with bytes 5, 7, 0 and IDs {7, 9}, 7 is matched at
				// position 1, then 9 goes into the byte that reads 0.
				foreach(byte fid in featureIDs)
				{
					byte	cur = 0;
					while(file.FilePos != size)
					{
						file.Read( ref cur );
						if(fid == cur)
						{
							break;
						}
						else if ( (cur == end1) || (cur == end2) )
						{
							file.Write(fid);
							break;
						}
						file.FilePos++;
					}
				}

				// Update information is read only after all writes, so it reflects the IDs just
				// stored.
				status = hasp.GetSessionInfo(Hasp.UpdateInfo, ref id );

				if ( status != HaspStatus.StatusOk ) 
				{ 
					id = string.Empty;
				} 

			}
			catch(Exception)
			{
				id = string.Empty;
			}
			finally
			{
				if(hasp!= null && hasp.IsLoggedIn())
				{
					hasp.Logout();
				}
				hasp = null;
			}
			return id;
		}

		public bool isKeyPresent()
		{
			bool isPresent = false;

			Hasp  hasap = null;
			try
			{
				hasap = new Hasp(HaspFeature.ProgNumDefault);
				HaspStatus status = hasap.Login(VendorCode.Code);
				if(status == HaspStatus.StatusOk)
				{
					isPresent = true;
				}
			}
			catch(Exception)
			{
				isPresent = false;
			}
			finally
			{
				if(hasap != null && hasap.IsLoggedIn())
				{
					hasap.Logout();
				}
				hasap = null;
			}
			return isPresent;
		}

		private void StartCheckHaspThread()
		{
			// Only one thread, timer and list ever exist; repeated calls do nothing.
			if(m_CheckHaspThread != null)
				return;

			m_CheckHaspThread =  new Thread(new ThreadStart(CheckHaspThreadEntry));
			m_CheckHaspThread.Priority = ThreadPriority.Lowest;
			m_CheckHaspThread.Name = "CHECK_HASP_THREAD";

			m_StartEvent = new AutoResetEvent(false);
			m_StopEvent = new AutoResetEvent(false);
			m_HASPIDList = new ArrayList();

			m_CheckHaspThread.Start();

			// Both the first signal and the repeat interval are 3 seconds.
			m_RefreshTimer = new System.Threading.Timer(new TimerCallback(RefreshTimerEntry),this,new TimeSpan(0,0,0,3,0),new TimeSpan(0,0,0,3,0));
		}
		private void StopCheckHaspThread()
		{
			if(m_CheckHaspThread == null)
				return;
			try
			{
				if(m_RefreshTimer != null)
				{
					// The timer is disposed first so that no new start signal arrives while the
					// thread is being stopped.
					m_RefreshTimer.Dispose();
				}
				m_RefreshTimer = null;

				m_StopEvent.Set();
				// Waits at most one second; the fields are cleared even if the thread has not
				// finished by then.
				m_CheckHaspThread.Join(1000);

				m_CheckHaspThread = null;
				m_StartEvent = null;
				m_StopEvent = null;
			}
			catch(Exception)
			{
			}
		}
		private void RefreshTimerEntry(object sender)
		{
			// The timer callback can run while StopCheckHaspThread is clearing the events, hence
			// the null check.
			if(m_StartEvent != null)
			{
				m_StartEvent.Set();
			}
		}
		private void CheckHaspThreadEntry()
		{
			// WaitAny returns the lowest signaled index, so a pending stop wins over a pending
			// start.
			AutoResetEvent [] evnets = new AutoResetEvent[2];
			evnets[0] = m_StopEvent;
			evnets[1] = m_StartEvent;

			while(true)
			{
				int index = WaitHandle.WaitAny(evnets);
				if(index == 0)
					return;

				// The lock is held for the whole pass, including any key prompt, so isLicense
				// waits on it until the pass ends.
				lock(m_HASPIDList)
				{
					foreach(int hasp_id in m_HASPIDList)
					{
						bool lic = false;
						try
						{
							lic = CheckHASP_ID(hasp_id);
						}
						catch(Exception)
						{
							lic = false;
						}
						finally
						{
							try{
								if(!lic)
								{
									LicenseGUIService licenseGUIService = (LicenseGUIService)LicenseServices.Services.GetService(typeof(LicenseGUIService));
									// A false answer, a missing GUI service or any exception in
									// this block ends the process through the catch below.
									if(!licenseGUIService.ShowInsertHASAPKey(hasp_id))
									{
										throw new Exception("Kill the curent Pocess ;)");
									}
								}
							}
							catch(Exception)
							{
								Process.GetCurrentProcess().Kill();
							}
						}//finally
					}
				}
			}//while
		}
	}
}
