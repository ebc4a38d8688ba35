using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace CalriVio.IDEControls
{
	/// <summary>
	/// A control that can resize and move itself inside its parents.
	/// </summary>
	[Serializable]
	public class Resizable : System.Windows.Forms.UserControl
	{
		#region member variables

		/// <summary>
		/// The size of the dragging handlers on the borders
		/// </summary>
		protected const int DRAG_HANDLE_SIZE = 7;

		/// <summary>
		/// Represents the actual X position of the mouse of the sender.
		/// </summary>
		protected int mouseX;

		/// <summary>
		/// Represents the actual Y position of the mouse of the sender.
		/// </summary>
		protected int mouseY;

		/// <summary>
		/// The control's new position
		/// </summary>
		protected Point newLocation = new Point(0, 0);

		/// <summary>
		/// The control's new size.
		/// </summary>
		protected Size newSize = new Size(10, 10);

		/// <summary>
		/// Direction the control is being resized
		/// </summary>
		protected Direction direction;

		/// <summary>
		/// Indicates whether or not the control is selected
		/// </summary>
		protected bool m_Selected;

		/// <summary>
		/// Indicates whether or not the control's left button is held down.
		/// </summary>
		protected bool m_MouseDown;

		/// <summary>
		/// The region in which the control has to stay in.
		/// </summary>
		protected Rectangle m_RectBorder = Rectangle.Empty;

		/// <summary>
		/// Current scrolling offset
		/// </summary>
		Point m_AutoScrollPosition = new Point(0, 0);

		/// <summary>
		/// The curve of the rectangle's rounded corners.
		/// </summary>
		protected int m_roundedRectCurve = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Events

		public event EventHandler OnControlSelected;
		public event EventHandler OnControlDelete;

		#endregion

		#region constructor

		public Resizable()
		{
			InitializeComponent();
			// An enum field starts at its first member, NW, so without this the first left drag
			// before any hover would resize from the NW corner.
			direction = Direction.None;

			this.DoubleBuffered = true;
			this.KeyUp += new KeyEventHandler(Resizable_KeyUp);
		}
		#endregion

		#region Resizable_ events
		/// <summary>
		/// Handles the Deletion of the Resizable control.
		/// Invokes the OnControlDelete event handler which 
		/// on returning can carry out additional code that
		/// needs to be carried out on controls deletion.
		/// </summary>
		private void Resizable_KeyUp(object sender, KeyEventArgs e)
		{
			// Raised on key release, and only while this control has keyboard focus.
			if (e.KeyCode == Keys.Delete)
			{
				if (OnControlDelete != null)
				{
					OnControlDelete(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Shows the move cursor when the mouse pointer enters a selected control.
		/// </summary>
		private void Resizable_MouseEnter(object sender, EventArgs e)
		{
			if (m_Selected)
			{
				this.Cursor = Cursors.SizeAll;
			}
		}

		/// <summary>
		/// Resets the cursor and the resize direction when the mouse pointer leaves a selected control.
		/// </summary>
		private void Resizable_MouseLeave(object sender, EventArgs e)
		{
			if (m_Selected)
			{
				this.Cursor = Cursors.Default;
				// Resetting direction lets OnPaint draw the handles again after leaving over a
				// handle.
				direction = Direction.None;
				Invalidate();
			}
		}

		/// <summary>
		/// Called when the mouse button is down. If it is the left button, store the mouse position and select the control.
		/// </summary>
		private void Resizable_MouseDown(object sender, MouseEventArgs e)
		{

			// if left button
			if (e.Button == MouseButtons.Left)
			{
				// The grab offset is stored negated, so adding it to a later client position and
				// to Location gives the new top-left in parent coordinates with the grabbed point
				// kept under the cursor.
				mouseX = -e.X;
				mouseY = -e.Y;
				m_Selected = true;
				// The event is raised on every left press, even when the control was already
				// selected.
				if (OnControlSelected != null)
				{
					OnControlSelected(this, new EventArgs());
				}
				m_MouseDown = true;
			}
		}

		/// <summary>
		/// Resize the control according the the side or corner the mouse is hovering it.
		/// </summary>
		private void Resizable_MouseMove(object sender, MouseEventArgs e)
		{
			/**
			 * this Event can be fired from three states:
			 * 1) The control is being dragged
			 * 2) The control is being resized
			 * 3) The control is selected, but no mouse button is pressed
			 **/

			if (e.Button == MouseButtons.Left)
			{
				// Repaints on every left-button move; DoubleBuffered keeps this from flickering.
				Invalidate();

				Point mousePos = new Point(e.X, e.Y);
				if (direction == Direction.NW)
				{
					newLocation = new Point(mousePos.X, mousePos.Y);
					// The client position of the mouse is how far the top-left corner moved, so
					// the size shrinks by the same amount: size 129x104 with the mouse at (4,2)
					// gives 125x102.
					newSize = new Size(Size.Width - newLocation.X, Size.Height - newLocation.Y);

					// Width and height must both end above 15 pixels; smaller results are dropped,
					// not clamped, so the control keeps its last size.
					if (newSize.Width > 15 && newSize.Height > 15)
					{
						// The new location is still relative to the old top-left; adding Location
						// turns it into parent coordinates.
						newLocation.Offset(Location);
						// The whole proposed rectangle must fit inside the border region,
						// otherwise neither location nor size changes.
						if (CheckIfWithinBorders(newLocation, newSize))
						{
							Location = newLocation;
							Size = newSize;

						}
					}

				}
				else if (direction == Direction.SE)
				{
					newLocation = new Point(mousePos.X, mousePos.Y);
					// The origin is the top-left corner, so the mouse's client position is the new
					// width and height.
					newSize = new Size(newLocation.X, newLocation.Y);

					if (newSize.Width > 15 && newSize.Height > 15)
					{
						if (CheckIfWithinBorders(Location, newSize))
						{
							Size = newSize;
						}
					}
				}
				else if (direction == Direction.N)
				{
					newLocation = new Point(Location.X, Location.Y + mousePos.Y);
					newSize = new Size(Width, Height - mousePos.Y);

					if (newSize.Width > 15 && newSize.Height > 15)
					{
						if (CheckIfWithinBorders(newLocation, newSize))
						{
							Location = newLocation;
							Size = newSize;

						}
					}
				}
				else if (direction == Direction.S)
				{
					newLocation = new Point(mousePos.X, mousePos.Y);
					newSize = new Size(Width, newLocation.Y);

					if (newSize.Width > 15 && newSize.Height > 15)
					{
						if (CheckIfWithinBorders(Location, newSize))
						{
							Size = newSize;
						}
					}
				}
				else if (direction == Direction.W)
				{
					// A negative X means the left edge is dragged outward, which grows the width
					// by the same amount.
					newLocation = new Point(Location.X + mousePos.X, Location.Y);
					newSize = new Size(Width - mousePos.X, Height);

					if (newSize.Width > 15 && newSize.Height > 15)
					{
						if (CheckIfWithinBorders(newLocation, newSize))
						{
							Location = newLocation;
							Size = newSize;
						}
					}

				}
				else if (direction == Direction.E)
				{
					newLocation = new Point(mousePos.X, mousePos.Y);
					newSize = new Size(mousePos.X, Height);

					if (newSize.Width > 15 && newSize.Height > 15)
					{
						if (CheckIfWithinBorders(Location, newSize))
						{
							Size = newSize;
						}
					}
				}
				else if (direction == Direction.SW)
				{
					newLocation = new Point(Location.X + mousePos.X, Location.Y);
					newSize = new Size(Width - mousePos.X, mousePos.Y);

					if (newSize.Width > 15 && newSize.Height > 15)
					{
						if (CheckIfWithinBorders(newLocation, newSize))
						{
							Location = newLocation;
							Size = newSize;
						}
					}
				}
				else if (direction == Direction.NE)
				{
					newLocation = new Point(Location.X, Location.Y + mousePos.Y);
					newSize = new Size(mousePos.X, Height - mousePos.Y);

					if (newSize.Width > 15 && newSize.Height > 15)
					{
						if (CheckIfWithinBorders(newLocation, newSize))
						{
							Location = newLocation;
							Size = newSize;
						}
					}
				}
				else if (m_MouseDown) // move it to a new position
				{
					Point p = new Point(e.X, e.Y);
					// Grabbed at (10,5) with Location (100,50), a move to client (14,5) gives
					// (14-10+100, 5-5+50) = (104,50).
					p.Offset((mouseX + Location.X), (mouseY + Location.Y));
					MoveWithinBorders(p);
				}

			}
			else if (m_Selected)
			{
				// Direction is only updated while no left button is held, so the handle chosen on
				// hover stays fixed for the whole drag even when the cursor leaves the handle.
				DisplayCursor(e.X, e.Y);

			}

		}

		/// <summary>
		/// Resets variables after the control has been resized
		/// </summary>
		private void Resizable_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Releases any cursor clipping so the pointer can move freely after a drag.
				Cursor.Clip = Rectangle.Empty;
				m_MouseDown = false;
				Invalidate();
			}
		}

		private void Resizable_Paint(object sender, PaintEventArgs e)
		{

		}
		#endregion

		#region draw methods
		/// <summary>
		/// Draws the panel's grip handles and dotted border.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The border and handles are hidden whenever a handle is hovered or being dragged, and
			// return once direction is None again.
			if (m_Selected && direction == Direction.None)
			{
				DrawControlBorder(this, e.Graphics);
			}
		}

		/// <summary>
		/// Draws the border for the control. Called by OnPaint
		/// </summary>
		private void DrawControlBorder(object sender, Graphics g)
		{
			Control c = (Control)sender;

			// Each side is inset by a third of the corner curve: a curve of 9 moves the top-left
			// to (3,3) and trims 6 from width and height.
			Point TopLeftPoint = new Point(m_roundedRectCurve / 3, m_roundedRectCurve / 3);
			int CtrlWidth = c.Width - 2 * m_roundedRectCurve / 3;
			int CtrlHeight = c.Height - 2 * m_roundedRectCurve / 3;

			// Offsetting by 3 and shrinking by 7 runs the dotted line through the handle centres:
			// for width 129 it spans x 3 to 125, and the NE handle covers 122 to 129.
			Rectangle rect = new Rectangle(new Point(TopLeftPoint.X + 3, TopLeftPoint.Y + 3),
				new Size(CtrlWidth - DRAG_HANDLE_SIZE, CtrlHeight - DRAG_HANDLE_SIZE));


			//each handler has a difference of +DRAG_HANDLE_SIZE from the second handle

			Rectangle NW = new Rectangle(new Point(TopLeftPoint.X, TopLeftPoint.Y)
				, new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE));

			// Subtracting 3 centres the 7-pixel handle on the midpoint.
			Rectangle N = new Rectangle(new Point(TopLeftPoint.X + (CtrlWidth / 2) - 3, TopLeftPoint.Y),
				new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE));

			Rectangle NE = new Rectangle(new Point(TopLeftPoint.X + CtrlWidth - DRAG_HANDLE_SIZE, TopLeftPoint.Y),
				new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE));

			Rectangle E = new Rectangle(new Point(TopLeftPoint.X + CtrlWidth - DRAG_HANDLE_SIZE,
				TopLeftPoint.Y + (CtrlHeight / 2) - 3), new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE));

			Rectangle W = new Rectangle(new Point(TopLeftPoint.X, TopLeftPoint.Y + (CtrlHeight / 2) - 3), 
				new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE));

			Rectangle SW = new Rectangle(new Point(TopLeftPoint.X,
				TopLeftPoint.Y + CtrlHeight - DRAG_HANDLE_SIZE), new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE));

			Rectangle S = new Rectangle(new Point(TopLeftPoint.X + (CtrlWidth / 2) - 3,
				TopLeftPoint.Y + CtrlHeight - DRAG_HANDLE_SIZE),
				new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE));

			Rectangle SE = new Rectangle(new Point(TopLeftPoint.X + CtrlWidth - DRAG_HANDLE_SIZE,
				TopLeftPoint.Y + CtrlHeight - DRAG_HANDLE_SIZE),
				new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE));

			ControlPaint.DrawBorder(g, rect, Color.Gray, ButtonBorderStyle.Dotted);
			ControlPaint.DrawGrabHandle(g, NW, true, true);
			ControlPaint.DrawGrabHandle(g, N, true, true);
			ControlPaint.DrawGrabHandle(g, NE, true, true);
			ControlPaint.DrawGrabHandle(g, W, true, true);
			ControlPaint.DrawGrabHandle(g, E, true, true);
			ControlPaint.DrawGrabHandle(g, SW, true, true);
			ControlPaint.DrawGrabHandle(g, S, true, true);
			ControlPaint.DrawGrabHandle(g, SE, true, true);

		}
		#endregion

		/// <summary>
		/// Determines which cursor to display depending on the mouse's position relative to the control
		/// </summary>
		/// <param name="x">x position of the mouse</param>
		/// <param name="y">y position of the mouse</param>
		private void DisplayCursor(int x, int y)
		{
			if (m_Selected)
			{
				Point mousePos = new Point(x, y);
				Point TopLeftPoint = new Point(m_roundedRectCurve / 3, m_roundedRectCurve / 3);

				// Corners are tested before edges, and each zone includes both ends, so it is
				// DRAG_HANDLE_SIZE + 1 pixels wide; on small controls the first match wins.
				if (mousePos.X >= TopLeftPoint.X 			//NW
					&& mousePos.X <= TopLeftPoint.X + DRAG_HANDLE_SIZE
					&& mousePos.Y >= TopLeftPoint.Y
					&& mousePos.Y <= TopLeftPoint.Y + DRAG_HANDLE_SIZE)
				{
					direction = Direction.NW;
					Cursor = Cursors.SizeNWSE;
				}
				else if (mousePos.X <= (Width - TopLeftPoint.X)																//SE
					&& mousePos.X >= (Width - DRAG_HANDLE_SIZE - TopLeftPoint.X)
					&& mousePos.Y >= (Height - DRAG_HANDLE_SIZE - TopLeftPoint.Y)
					&& mousePos.Y <= (Height - TopLeftPoint.Y))
				{
					direction = Direction.SE;
					Cursor = Cursors.SizeNWSE;
				}
				else if (mousePos.X >= (Width / 2) - 3 													//N
					&& mousePos.X <= (Width / 2) + 3
					&& mousePos.Y >= TopLeftPoint.Y
					&& mousePos.Y <= TopLeftPoint.Y + DRAG_HANDLE_SIZE)
				{
					direction = Direction.N;
					Cursor = Cursors.SizeNS;
				}
				else if (mousePos.X >= (Width / 2) - 3														//S
					&& mousePos.X <= (Width / 2) + 3
					&& mousePos.Y >= Height - DRAG_HANDLE_SIZE - TopLeftPoint.Y
					&& mousePos.Y <= Height - TopLeftPoint.Y)
				{
					direction = Direction.S;
					Cursor = Cursors.SizeNS;
				}
				else if (mousePos.X >= TopLeftPoint.X								//W
					&& mousePos.X <= TopLeftPoint.X + DRAG_HANDLE_SIZE
					&& mousePos.Y >= (Height / 2) - 3
					&& mousePos.Y <= (Height / 2) + 3)
				{
					direction = Direction.W;
					Cursor = Cursors.SizeWE;
				}
				else if (mousePos.X <= (Width - TopLeftPoint.X)												//E
					&& mousePos.X >= (Width - DRAG_HANDLE_SIZE - TopLeftPoint.X)
					&& mousePos.Y >= (Height / 2) - 3
					&& mousePos.Y <= (Height / 2) + 3)
				{
					direction = Direction.E;
					Cursor = Cursors.SizeWE;
				}
				else if (mousePos.X <= (Width - TopLeftPoint.X)															//NE
					&& mousePos.X >= (Width - DRAG_HANDLE_SIZE - TopLeftPoint.X)
					&& mousePos.Y >= TopLeftPoint.Y
					&& mousePos.Y <= TopLeftPoint.Y + DRAG_HANDLE_SIZE)
				{
					direction = Direction.NE;
					Cursor = Cursors.SizeNESW;
				}
				else if (mousePos.X >= TopLeftPoint.X 															//SW
					&& mousePos.X <= TopLeftPoint.X + DRAG_HANDLE_SIZE
					&& mousePos.Y <= (Height - TopLeftPoint.Y)
					&& mousePos.Y >= (Height - DRAG_HANDLE_SIZE - TopLeftPoint.Y))
				{
					direction = Direction.SW;
					Cursor = Cursors.SizeNESW;
				}

				else
				{
					Cursor = Cursors.SizeAll;
					direction = Direction.None;
				}
			}
			else
			{
				direction = Direction.None;
				Cursor = Cursors.Default;
			}
		}



		/// <summary>
		/// Returns wether the proposed location and size will move the object within its region borders
		/// </summary>
		/// <param name="location">A point that represents the top left corner of the new region</param>
		/// <param name="size">A size that respresents the proposed size of the control</param>
		/// <returns></returns>
		protected bool CheckIfWithinBorders(Point location, Size size)
		{
			// true if there are no boundaries
			if (m_RectBorder == Rectangle.Empty)
				return true;
			else
			{
				Rectangle rect = new Rectangle(location, size);
				// Contains is true only if the whole rectangle lies inside the region.
				return m_RectBorder.Contains(rect);
			}

		}

		/// <summary>
		/// Moves the control to within it's region.
		/// If the location proposed will be outside the stated region it moves
		/// to the nearest-most stret proposed that falls within the border.
		/// </summary>
		/// <param name="location"></param>
		protected void MoveWithinBorders(Point location)
		{
			if (m_RectBorder == Rectangle.Empty)
			{
				Location = location;
			}
			else
			{

				// horizontal axis		check the Right bounds			|	Left bounds
				if ((location.X + this.Size.Width) > (m_RectBorder.X + m_RectBorder.Width))
				{
					// The right edge is checked first; for a region at X 0 and 200 wide, a
					// 129-wide control at X 100 overruns by 29 and moves to 71.
					location.X = (location.X) - ((location.X + this.Size.Width) - (m_RectBorder.X + m_RectBorder.Width));
				}
				else if (location.X < m_RectBorder.X)
				{
					// This sets location.X to the region's left edge.
					location.X += (m_RectBorder.X - location.X);
				}

				// vertcal axis			check the Bottom bounds				|	Top bounds
				if ((location.Y + this.Size.Height) > (m_RectBorder.Y + m_RectBorder.Height))
				{
					location.Y = (location.Y) - ((location.Y + this.Size.Height) - (m_RectBorder.Y + m_RectBorder.Height));
				}
				else if (location.Y < m_RectBorder.Y)
				{
					location.Y += (m_RectBorder.Y - location.Y);
				}


				Location = location;				// update the new location
			}
		}

		/// <summary>
		/// Unselects the control and repaints, so that the grip handles are no
		/// longer displayed around the control
		/// </summary>
		public virtual void DeselectControl()
		{
			m_Selected = false;
			Invalidate();
		}
		/// <summary>
		/// Selects the control and repaints, so that the grip handles are
		/// displayed around the control
		/// </summary>
		public virtual void SelectControl()
		{
			Cursor = Cursors.SizeAll;
			m_Selected = true;
			if (OnControlSelected != null)
				OnControlSelected(this, new EventArgs());
			Invalidate();
		}

		/// <summary>
		/// Sets the region that the control is confined into
		/// </summary>
		/// <param name="Borders">Rectangle that represents the new region.</param>
		public void SetBorders(Rectangle Borders)
		{
			m_RectBorder = Borders;
			Invalidate();
		}
		/// <summary>
		/// Represents wether the control is selected or not.
		/// </summary>
		#region properties
		public bool IsSelected
		{
			get { return m_Selected; }
		}

		#endregion

		public void SetAutoScrollPosition(Point pt)
		{
			m_AutoScrollPosition = pt;
			Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

			}
			base.Dispose(disposing);
		}

		protected delegate void DisposeSafeDelegate(bool disposing);

		protected void DisposeSafe(bool disposing)
		{
			// From another thread the call is queued with BeginInvoke, so it returns before the
			// disposal has run.
			if (InvokeRequired)
			{
				DisposeSafeDelegate d = new DisposeSafeDelegate(this.DisposeSafe);
				this.BeginInvoke(d, disposing);
			}
			else
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
				}

				base.Dispose(disposing);
			}
		}

		#region Component Def

		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "Resizable";
			this.Size = new System.Drawing.Size(129, 104);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Resizable_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Resizable_MouseMove);
			this.MouseEnter += new System.EventHandler(this.Resizable_MouseEnter);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Resizable_Paint);
			this.MouseLeave += new System.EventHandler(this.Resizable_MouseLeave);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Resizable_MouseUp);
			this.ResumeLayout(false);

		}
		#endregion
	}
	#region Direction
	/// <summary>
	/// Direction that the control can be resized
	/// </summary>
	public enum Direction
	{
		NW,
		N,
		NE,
		E,
		SE,
		S,
		SW,
		W,
		/// <summary>
		/// None must not be mistaken for a handle; the mouse and paint code treat it as moving or
		/// idle.
		/// </summary>
		None
	}
	#endregion
}
