/*
 * A busy-indicator control that draws a ring of Circle dots and cycles their colors. A thread-pool
 * timer started in OnLoad advances Step every 250 ms and invalidates the control. OnPaint moves
 * the origin to the center and has each Circle draw itself with the current Step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalriVio.IDEControls
{
	public class ucSpring : UserControl
	{
		private int Step;
		private System.Threading.Timer m_Timer;
		private List<Circle> m_Circles = new List<Circle>();
		private object lockObj = new object();

		public ucSpring()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			// Runs before CircleRadius becomes 3, so it uses the earlier static value: on a first
			// 50-pixel control, 25 - 2 * 7 = 11, until OnResize gives 25 - 6 = 19.
			Circle.Radius = this.Height / 2 - 2 * Circle.CircleRadius;
			Circle.NumberOfCircles = 8;
			Circle.CircleRadius = 3;

			for (int i = 0; i < Circle.NumberOfCircles; i++)
				m_Circles.Add(new Circle(i));

			this.BackColor = Color.Transparent;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.Height = this.Height;
			m_Timer = new System.Threading.Timer(new System.Threading.TimerCallback(OnTimer), null, 250, 250);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Circle.Radius = this.Height / 2 - 2 * Circle.CircleRadius;
		}

		private void OnTimer(object obj)
		{
			lock (lockObj)
			{
				Step++;
				// Keeps Step in 0 to NumberOfCircles - 1, the range Circle.Index needs.
				if (Step >= Circle.NumberOfCircles)
					Step = 0;

				this.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			float x = this.Width / 2F;
			float y = this.Height / 2F;

			base.OnPaint(e);

			e.Graphics.CompositingMode = CompositingMode.SourceOver;
			e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			e.Graphics.TranslateTransform(x, y);
			foreach (Circle circle in m_Circles)
				circle.Darw(e.Graphics, Step);
			e.Graphics.TranslateTransform(-x, -y);
		}

		protected override void Dispose(bool disposing)
		{
			// Disposed whatever disposing is, then cleared so a second call skips it.
			if (m_Timer != null)
				m_Timer.Dispose();
			m_Timer = null;

			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		
		private IContainer components = null;

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// ucSpring
			// 

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Location = new System.Drawing.Point(50, 50);
			this.Name = "ucSpring";
			this.Size = new System.Drawing.Size(50, 50);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
