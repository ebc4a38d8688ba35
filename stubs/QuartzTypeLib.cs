// Stand-in for QuartzTypeLib, DirectShow's COM interop (quartz.dll), which is a Windows renderer.
// It renders nothing: it keeps the graph's state (the file loaded, running, paused or stopped, its
// position, stop time and volume), takes the duration from an AVI file's main header, and when a
// running file reaches its stop time it queues EC_COMPLETE and hands WM_GRAPHNOTIFY to the notify
// window, as DirectShow does. Only the members that CalriVio.VideoPlayer.Player calls are here.
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace QuartzTypeLib
{
    public interface IMediaControl
    {
        void Run();
        void Pause();
        void Stop();
    }

    public interface IMediaPosition
    {
        double Duration { get; }
        double CurrentPosition { get; set; }
        double StopTime { get; set; }
    }

    public interface IVideoWindow
    {
        int Owner { get; set; }
        int WindowStyle { get; set; }
        void SetWindowPosition(int Left, int Top, int Width, int Height);
    }

    public interface IMediaEventEx
    {
        void GetEvent(out int lEventCode, out int lParam1, out int lParam2, int msTimeout);
        void FreeEventParams(int lEvCode, int lParam1, int lParam2);
        void SetNotifyWindow(int hwnd, int lMsg, int lInstanceData);
    }

    public interface IBasicAudio
    {
        int Volume { get; set; }
    }

    public class FilgraphManagerClass : IMediaControl, IMediaPosition, IVideoWindow, IMediaEventEx, IBasicAudio
    {
        private const int EC_COMPLETE = 0x01;

        private double m_Duration;
        private double m_Position;
        private double m_StopTime;
        private readonly Stopwatch m_Clock = new Stopwatch();
        private System.Threading.Timer m_EndTimer;
        private readonly Queue<int> m_Events = new Queue<int>();
        private int m_NotifyWindow;
        private int m_NotifyMessage;

        public void RenderFile(string strFilename)
        {
            if (!File.Exists(strFilename))
                throw new FileNotFoundException("", strFilename);
            // A file that is not a readable AVI gets a duration of 0, so its stop time is 0 too.
            // DirectShow would report the length of any format it can render.
            m_Duration = ReadAviDuration(strFilename);
            m_StopTime = m_Duration;
            m_Position = 0;
        }

        // RIFF 'AVI ' files hold the frame time (microseconds) and the frame count in 'avih'.
        private static double ReadAviDuration(string fileName)
        {
            byte[] head = new byte[56];
            using (FileStream stream = File.OpenRead(fileName))
            {
                if (stream.Read(head, 0, head.Length) < head.Length)
                    return 0;
            }
            if (System.Text.Encoding.ASCII.GetString(head, 8, 4) != "AVI " || System.Text.Encoding.ASCII.GetString(head, 24, 4) != "avih")
                return 0;
            return BitConverter.ToUInt32(head, 32) / 1000000.0 * BitConverter.ToUInt32(head, 48);
        }

        public void Run()
        {
            if (m_Clock.IsRunning)
                return;
            m_Clock.Start();
            double left = Math.Max(0, m_StopTime - m_Position);
            m_EndTimer = new System.Threading.Timer(delegate { Complete(); }, null, (long)(left * 1000), System.Threading.Timeout.Infinite);
        }

        public void Pause()
        {
            m_Position = CurrentPosition;
            m_Clock.Reset();
            if (m_EndTimer != null)
                m_EndTimer.Dispose();
            m_EndTimer = null;
        }

        public void Stop()
        {
            Pause();
        }

        private void Complete()
        {
            Pause();
            lock (m_Events)
                m_Events.Enqueue(EC_COMPLETE);
            Control window = Control.FromHandle(new IntPtr(m_NotifyWindow));
            if (window == null || !window.IsHandleCreated)
                return;
            Message message = Message.Create(window.Handle, m_NotifyMessage, IntPtr.Zero, IntPtr.Zero);
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            window.BeginInvoke((MethodInvoker)delegate { wndProc.Invoke(window, new object[] { message }); });
        }

        public double Duration { get { return m_Duration; } }

        public double CurrentPosition
        {
            get { return Math.Min(m_StopTime, m_Position + m_Clock.Elapsed.TotalSeconds); }
            set
            {
                bool running = m_Clock.IsRunning;
                Pause();
                m_Position = value;
                if (running)
                    Run();
            }
        }

        public double StopTime
        {
            get { return m_StopTime; }
            set { m_StopTime = value; }
        }

        public int Owner { get; set; }
        public int WindowStyle { get; set; }

        /// <summary>
        /// Empty: the video window is neither placed nor sized, whereas DirectShow moves it to
        /// these coordinates.
        /// </summary>
        public void SetWindowPosition(int Left, int Top, int Width, int Height)
        {
        }

        // Like DirectShow with a zero timeout, an empty queue fails (E_ABORT).
        public void GetEvent(out int lEventCode, out int lParam1, out int lParam2, int msTimeout)
        {
            // msTimeout is ignored: an empty queue fails at once, where DirectShow would wait up
            // to that many milliseconds.
            lock (m_Events)
            {
                if (m_Events.Count == 0)
                    throw new System.Runtime.InteropServices.COMException("No event", unchecked((int)0x80004004));
                lEventCode = m_Events.Dequeue();
            }
            lParam1 = 0;
            lParam2 = 0;
        }

        public void FreeEventParams(int lEvCode, int lParam1, int lParam2)
        {
        }

        public void SetNotifyWindow(int hwnd, int lMsg, int lInstanceData)
        {
            m_NotifyWindow = hwnd;
            m_NotifyMessage = lMsg;
        }

        /// <summary>
        /// Only stored; no sound level changes, unlike DirectShow, where this sets the audio
        /// renderer's volume.
        /// </summary>
        public int Volume { get; set; }
    }
}
