using System.Runtime.InteropServices;
using System.Drawing;
using QuartzTypeLib;

namespace CalriVio.VideoPlayer{
	public class Player{

		public const int WM_APP				= 0x8000;
		public const int WM_GRAPHNOTIFY		= WM_APP + 1;
		public const int EC_COMPLETE		= 0x01;
		public const int WS_CHILD			= 0x40000000;
		public const int WS_CLIPCHILDREN	= 0x02000000;

		protected bool m_IsLoaded;
		protected bool m_Playing;
		protected FilgraphManagerClass m_FG = new FilgraphManagerClass();

		public Player(){

		}

		~Player(){
			Unload();
		}

		public void Load(string FileName, double StartTime, double EndTime){

			// Load the file
			Unload();
			m_FG.RenderFile(FileName);
			m_IsLoaded = true;

			// Set stopping time
			IMediaPosition mp = (IMediaPosition)m_FG;
			// Order matters: the file must be rendered first, and Duration reads only after
			// m_IsLoaded is true, otherwise it would return 0.
			mp.CurrentPosition = StartTime;
			// An end time of 0 means play to the end of the file.
			if(EndTime == 0)
				EndTime = Duration;
			mp.StopTime = EndTime;
		}

		public void SetWindowOwner(int Handle){

			// Place Window inside the control
			IVideoWindow vw = (IVideoWindow)m_FG;
			vw.Owner = Handle;
			vw.WindowStyle = WS_CHILD | WS_CLIPCHILDREN;
		}

		public void SetNotifyWindow(int Handle){

			// Set notification
			IMediaEventEx N = (IMediaEventEx)m_FG;
			// The host window receives WM_GRAPHNOTIFY (WM_APP + 1, 0x8001) and should then call
			// GetEventCode and FreeEventParams for each event.
			N.SetNotifyWindow(Handle, WM_GRAPHNOTIFY, 0);
		}

		public void GetEventCode(out int lEventCode, out int lParam1, out int lParam2){
			IMediaEventEx N = (IMediaEventEx)m_FG;
			N.GetEvent(out lEventCode, out lParam1, out lParam2, 0);
		}

		public void FreeEventParams(int lEventCode, int lParam1, int lParam2){
			IMediaEventEx N = (IMediaEventEx)m_FG;
			N.FreeEventParams(lEventCode, lParam1, lParam2);
		}

		public void SetWindowPosition(Rectangle Rect){
			IVideoWindow vw = (IVideoWindow)m_FG;
			vw.SetWindowPosition(Rect.Left, Rect.Top, Rect.Width, Rect.Height);
		}

		public void Unload(){
			Stop();
			// Release every reference the runtime callable wrapper holds so the graph and its
			// window go away now, not at garbage collection; a fresh graph is then created so
			// later calls never touch a released object. A graph that is no COM object (the
			// stand-in) holds no such references.
			while(Marshal.IsComObject(m_FG) && Marshal.ReleaseComObject(m_FG) > 0)
				;
			m_FG = new FilgraphManagerClass();
			m_IsLoaded = false;
		}

		public void Play(){

			if(!m_IsLoaded)
				return;

			IMediaControl M = (IMediaControl)m_FG;
			M.Run();
			m_Playing = true;
		}

		public void Pause(){
			
			if(!m_IsLoaded)
				return;

			IMediaControl M = (IMediaControl)m_FG;
			M.Pause();
			m_Playing = false;
		}

		public void Stop(){

			if(!m_IsLoaded)
				return;

			IMediaControl M = (IMediaControl)m_FG;
			M.Stop();
			m_Playing = false;
		}

		public void Seek(double Time){

			if(!IsLoaded)
				return;

			// Times past the end are clamped to the full length; negative times are passed on
			// unchanged.
			if(Time > m_FG.Duration)
				Time = m_FG.Duration;

			IMediaPosition mp = (IMediaPosition)m_FG;
			mp.CurrentPosition = Time;
		}

		public double Duration{
			get{
				double Length = 0.0;
				if(IsLoaded)
					Length = m_FG.Duration;
				return Length;
			}
		}

		public bool Mute{
			get{
				// With nothing loaded the player reports itself as muted.
				if(!IsLoaded)
					return true;
				else{
					IBasicAudio Audio = (IBasicAudio)m_FG;
					// Volume is in hundredths of a decibel, so -10000 (-100 dB) is treated as
					// silent and 0 as full volume. A file without sound has no volume: it is silent.
					try{
						if(Audio.Volume != -10000)
							return false;
						else
							return true;
					}
					catch(COMException){
						return true;
					}
				}
			}
			set{
				if(IsLoaded){
					IBasicAudio Audio = (IBasicAudio)m_FG;
					try{
						if(value == true && Audio != null)
							Audio.Volume = -10000;
						else if(Audio != null)
							Audio.Volume = 0;
					}
					catch(COMException){
						// A file without sound has no volume to set.
					}
				}
				else
					return;
			}
		}

		public bool IsLoaded{
			get{return m_IsLoaded;}
		}

		public bool IsPlaying{
			get{return m_Playing;}
		}
	}
}
