/*
 * A Windows Forms element that plays a video file stored in the model's Data folder, with mute,
 * loop and start/end trim settings. SetVideo loads the file into a Player and places its window
 * inside the control's border. It also makes the control's handle both the player's owner and its
 * notification target, so WndProc receives playback events and loops or stops at completion. Start
 * and Stop drive playback for a presentation, and Stop unloads the player. Serialization,
 * deserialization and Clone copy the IInfoVideo properties by reflection, and the resource methods
 * copy or delete the video file alongside the model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;

using PortalBuilder.Base.Inercept;

using CalriVio.Model;
using CalriVio.VideoPlayer;
using CalriVio.Elements.Factory;
using CalriVio.Services;

namespace CalriVio.Elements
{
    [Serializable]
    [TypeDescriptionProvider(typeof(VideoElementTypeDescriptorProvider))]
    public class ucVideo : ucElementBase, IInfoVideo
    {
        #region Constructors
        public ucVideo()
        {
            InitializeComponent();

            m_DisplayName = cydeNex.Language.GetString("STR_ELEMENT_VIDEO");
            // Reading Handle creates the control's window handle; it is cached for SetVideo, which
            // hands it to the player as owner and notification window.
            m_IsVideoLoaded = true;
            m_Handle = Handle;
        }

        public ucVideo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            InitializeComponent();

            this.m_DisplayName = cydeNex.Language.GetString("STR_ELEMENT_VIDEO");

            // Each IInfoVideo property is read by name. A name absent from the stream throws
            // SerializationException and is skipped, and null values or read-only properties keep
            // their defaults. m_IsVideoLoaded is still false here, so assigning VideoPath neither
            // deletes a file nor loads the player; the video is loaded later by Start.
            System.Reflection.PropertyInfo[] properties = typeof(IInfoVideo).GetProperties();
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                try
                {
                    object value = info.GetValue(property.Name, property.PropertyType);
                    if ((value != null) && (property.CanWrite == true))
                    {
                        property.SetValue(this, value, null);
                    }
                }
                catch (SerializationException) { }
            }

            m_IsVideoLoaded = true;
            m_Handle = Handle;
        }
        #endregion

        #region Public Members
        #region Properties
        [Editor(typeof(ElementVideoPropertyEditor), typeof(UITypeEditor))]
        [Description("Path of the video file.")]
        [DisplayName("Video Path")]
        [Category("Behavior")]
        public string VideoPath
        {
            get
            {
                return m_VideoPath;
            }
            set
            {
                // Replacing a path deletes the previous file from the Data folder, so two elements
                // must not share one file name. The same name again keeps its file.
                if ((m_IsVideoLoaded == true) && (m_VideoPath != string.Empty) && (m_VideoPath != value))
                {
                    string FileName = System.IO.Path.Combine(ModelDirectory, "Data", m_VideoPath);
                    if (System.IO.File.Exists(FileName) == true)
                    {
                        System.IO.File.Delete(FileName);
                    }
                    m_VideoPath = string.Empty;
                }

                // SetVideo runs on every assignment, including the same value again, so the player
                // is reloaded; an empty value unloads it.
                m_VideoPath = value;
                SetVideo();
            }
        }

        [Category("Behavior")]
        [DisplayName("Mute")]
        [Description("Mute the sound of the video.")]
        public bool Mute
        {
            get
            {
                return m_Mute;
            }
            set
            {
                // Listeners are told the old and new values before the field changes, and the
                // player's mute follows at once rather than waiting for a reload.
                FirePropertyChanged("Mute", m_Mute, value);
                m_Mute = value;
                m_Player.Mute = value;
            }
        }

        [DisplayName("Loop")]
        [Description("Loop the video.")]
        [Category("Behavior")]
        public bool Loop
        {
            get
            {
                return m_Loop;
            }
            set
            {
                FirePropertyChanged("Loop", m_Loop, value);
                m_Loop = value;
            }
        }

        [Description("Start time of the video.")]
        [DisplayName("Start Time")]
        [Category("Behavior")]
        public double StartTime
        {
            get
            {
                return m_StartTime;
            }
            set
            {
                // StartTime and EndTime are passed to Player.Load, and StartTime is the seek
                // target on Start and on looping; changing them does not reload a loaded video.
                FirePropertyChanged("StartTime", m_StartTime, value);
                m_StartTime = value;
            }
        }

        [Description("End time of the video.")]
        [Category("Behavior")]
        [DisplayName("End Time")]
        public double EndTime
        {
            get
            {
                return m_EndTime;
            }
            set
            {
                FirePropertyChanged("EndTime", m_EndTime, value);
                m_EndTime = value;
            }
        }
        #endregion

        #region Methods
        public override void Start()
        {
            base.Start();
            // A loaded player is rewound to StartTime and played. After Stop has unloaded it, a
            // non-empty path is loaded again through SetVideo first.
            if (m_Player.IsLoaded == true)
            {
                m_Player.Seek(this.StartTime);
                m_Player.Play();
            }
            else if (VideoPath != string.Empty)
            {
                SetVideo();
                m_Player.Play();
            }
        }

        public override void Stop()
        {
            base.Stop();
            if (m_Player.IsLoaded == true)
            {
                m_Player.Unload();
            }
        }
        #endregion
        #endregion

        #region Protected Members
        #region Variables
        /// <summary>
        /// Messages with this id are treated as player notifications in WndProc; EC_COMPLETE is the
        /// event code on which WndProc loops or stops playback.
        /// </summary>
        private const int WM_GRAPHNOTIFY = 0x8001;
        private const int EC_COMPLETE = 0x01;

        /// <summary>
        /// A bare file name resolved against the model's Data folder, or empty for no video.
        /// </summary>
        protected string m_VideoPath = string.Empty;
        protected bool m_Mute = true;
        protected bool m_Loop = true;
        protected double m_StartTime;
        protected double m_EndTime;

        protected Player m_Player = new Player();
        /// <summary>
        /// False until a constructor finishes; while it is false, VideoPath assignments skip file
        /// deletion and loading.
        /// </summary>
        protected bool m_IsVideoLoaded;
        protected IntPtr m_Handle = IntPtr.Zero;
        #endregion

        #region Methods
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_GRAPHNOTIFY)
            {
                try
                {
                    // The loop has no exit of its own. It drains events until a Player call
                    // throws, which the catch absorbs, so every queued event is handled before
                    // base.WndProc runs.
                    while (true)
                    {
                        int evCode, param1, param2;
                        m_Player.GetEventCode(out evCode, out param1, out param2);

                        //// Free resources.
                        m_Player.FreeEventParams(evCode, param1, param2);

                        // The event values are still in the locals after they are freed. On
                        // completion the video restarts from StartTime only when Loop is set and a
                        // presentation is running; otherwise it stops.
                        if (evCode == EC_COMPLETE)
                        {
                            if ((Loop == true) && (m_InPresentation))
                            {
                                m_Player.Pause();
                                m_Player.Seek(this.StartTime);
                                m_Player.Play();
                            }
                            else
                            {
                                m_Player.Stop();
                            }
                        }
                    }
                }
                catch (Exception) { }
            }

            base.WndProc(ref m);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Outside a presentation the control shows a gray placeholder, the model name followed
            // by the display name in brackets, centred in its client area.
            if (m_InPresentation == false)
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(string.Format("{0} ({1})", ModelName, DisplayName), new Font("Verdana", 10), Brushes.Gray, this.ClientRectangle, format);
            }
        }
        #endregion
        #endregion

        #region Private Methods
        private void SetVideo()
        {
            // During deserialization this returns before touching the player.
            if (m_IsVideoLoaded == false) return;

            try
            {
                if (m_VideoPath == string.Empty)
                {
                    if (m_Player.IsLoaded == true)
                    {
                        m_Player.Unload();
                    }
                    return;
                }
                // A missing model folder or file leaves the player as it was, without an error.
                if (System.IO.Directory.Exists(m_ModelDir) == false) return;

                string FileName = System.IO.Path.Combine(m_ModelDir, "Data", m_VideoPath);
                if (System.IO.File.Exists(FileName) == false) return;
                m_Player.Load(FileName, this.StartTime, this.EndTime);
                // An EndTime of 0 means play to the end. After loading, 0 is replaced by the
                // duration, for example 42.5 for a 42.5-second file. This fires a property change,
                // and later loads are trimmed to that value.
                if (this.EndTime == 0)
                    this.EndTime = m_Player.Duration;

                m_Player.SetWindowOwner(m_Handle.ToInt32());

                SetPlayerWindowPosition();

                // Playback notifications go to m_Handle, which is how WndProc receives them.
                m_Player.SetNotifyWindow(m_Handle.ToInt32());
                m_Player.Mute = Mute;
            }
            catch
            {
                throw;
            }
        }

        private void SetPlayerWindowPosition()
        {
            // The video window is inset by the border on the left and top, and it is shrunk by
            // twice the border plus half of it. With BorderWidth 4 on a 200 by 100 control the
            // rectangle is (4, 4, 190, 90). Nothing is moved while the player is unloaded.
            int padding = this.BorderWidth;
            int left = this.BorderWidth;
            int top = this.BorderWidth;
            int width = this.Width - (this.BorderWidth / 2) - (2 * padding);
            int height = this.Height - (this.BorderWidth / 2) - (2 * left);

            Rectangle WindowDimensions = new Rectangle(left, top, width, height);
            if (m_Player.IsLoaded == true)
            {
                m_Player.SetWindowPosition(WindowDimensions);
            }
        }
        #endregion

        #region IDispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Borders
        public override int BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                // Invalidate repaints the placeholder and border; the player window is
                // repositioned only on a size change or a new load.
                base.BorderWidth = value;
                Invalidate();
            }
        }

        public override bool RoundedCorners
        {
            get
            {
                return base.RoundedCorners;
            }
            set
            {
                base.RoundedCorners = value;
                Invalidate();
            }
        }

        public override int Curvature
        {
            get
            {
                return base.Curvature;
            }
            set
            {
                base.Curvature = value;
                Invalidate();
            }
        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        }

        #endregion

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Keeps the video window fitted to the new size.
            SetPlayerWindowPosition();
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
        }

        public override void CopyResourceFiles(string DestDir)
        {
            base.CopyResourceFiles(DestDir);

            // The copy target name comes from GetIfFileNameExists. After a successful copy,
            // m_VideoPath is assigned directly, bypassing the setter so the source file is neither
            // deleted nor reloaded. The root parent's handle is passed as the owner window.
            if (VideoPath != string.Empty)
            {
                string Dir = System.IO.Path.Combine(ModelDirectory, "Data");
                string SourceFileName = System.IO.Path.Combine(Dir, VideoPath);
                if (System.IO.File.Exists(SourceFileName) == true)
                {
                    string DestFileName = GetIfFileNameExists(System.IO.Path.Combine(DestDir, VideoPath));

                    IntPtr Handle = GetRootParent(this).Handle;
                    bool Result = IDEControls.FileAPI.API.APIFileOperation(IDEControls.FileAPI.API.FosFunction.FO_COPY, new string[] { SourceFileName }, new string[] { DestFileName }, Handle, IDEControls.FileAPI.API.FofFlags.FOF_NOCONFIRMATION);
                    if (Result == true)
                    {
                        m_VideoPath = System.IO.Path.GetFileName(DestFileName);
                    }
                }
            }
        }

        public override void DeleteResourceFiles()
        {
            base.DeleteResourceFiles();

            if (VideoPath != string.Empty)
            {
                string Dir = System.IO.Path.Combine(ModelDirectory, "Data");
                string SourceFileName = System.IO.Path.Combine(Dir, VideoPath);
                if (System.IO.File.Exists(SourceFileName) == true)
                {
                    // Clearing VideoPath first goes through the setter, which unloads the player
                    // and may already remove the file; File.Delete does not throw when the file is
                    // already gone.
                    VideoPath = string.Empty;
                    System.IO.File.Delete(SourceFileName);
                }
            }
        }

        #region ICloneable Members {Clone}
        public override object Clone()
        {
            ucVideo video = new ucVideo();
            CloneBase(video);
            // The trim comes first: setting VideoPath below loads the file with it.
            video.StartTime = StartTime;
            video.EndTime = EndTime;

            // Every readable IInfoVideo property with a non-null value and a setter is copied; an
            // exception from one property is ignored and the rest continue.
            System.Reflection.PropertyInfo[] properties = typeof(IInfoVideo).GetProperties();
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                try
                {
                    object value = property.GetValue(this, null);
                    if ((value != null) && (property.CanWrite == true))
                    {
                        property.SetValue(video, value, null);
                    }
                }
                catch (Exception) { }
            }
            return video;
        }
        #endregion 


        #region ISerializable Members {GetObjectData}
        /// <summary>
        /// Writes one entry per IInfoVideo property, named after it and read through this object's
        /// runtime type; the serialization constructor reads back the same names.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            System.Reflection.PropertyInfo[] properties = typeof(IInfoVideo).GetProperties();

            Type myType = this.GetType();
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                object value = myType.GetProperty(property.Name).GetValue(this, null);
                info.AddValue(property.Name, value);
            }
        }
        #endregion 
    }
}
