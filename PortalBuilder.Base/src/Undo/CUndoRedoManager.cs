/*
 * Records property changes of watched objects so they can be undone and redone. Objects registered
 * with AddObject report each change with its old and new value. A change to a property without
 * NotUndoablePropertyAttribute whose value really differs pushes an item holding the old value
 * onto the undo stack. Undo pops that item, pushes the current value onto the redo stack and
 * writes the old value back by reflection with recording switched off. Redo writes a redo value
 * with recording on, so the change event itself refills the undo stack.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using PortalBuilder.Base.Inercept;

namespace PortalBuilder.Base.Undo
{
	public class UndoRedoManager : IDisposable
	{
		#region members

		protected object m_Owner;

		protected UndoRedoStack m_UndoStack;
		protected UndoRedoStack m_RedoStack;

		#endregion

        
        #region ctor
		public UndoRedoManager()
		{
			m_RedoStack = new UndoRedoStack();
			m_UndoStack = new UndoRedoStack();
		}

		public UndoRedoManager(object owner): this()
		{
			m_Owner = owner;
		}

		~UndoRedoManager()
		{
			Dispose();
		}
		#endregion
        
        #region accessor

		public int UndoLevel
		{
			get { return m_UndoStack.Count; }
		}


		public int RedoLevle
		{
			get { return m_RedoStack.Count; }
		}


		protected bool m_RequireUndo = true;

		/// <summary>
		/// True only inside Redo, so the change event raised by writing the redo value does not
		/// clear the rest of the redo stack.
		/// </summary>
		private bool m_Redoing;

		public bool RequireUndo
		{
			get { return m_RequireUndo; }
			set { m_RequireUndo = value; }
		}


		public UndoRedoStack UndoStack
		{
			get { return m_UndoStack; }
		}

		public UndoRedoStack RedoStack
		{
			get { return m_RedoStack; }
		}



		public object Owner
		{
			get { return m_Owner; }
		}

		public bool AllowUndo
		{
			get
			{
				if (UndoLevel > 0)
					return true;
				else 
					return false;
			}
		}


		public bool AllowRedo
		{
			get
			{
				if (RedoLevle > 0)
					return true;
				else
					return false;
			}
		}

        #endregion

		#region Properti methodi

		/// <summary>
		/// Add object by using INotifyPropertyChange interface for listenning PropertyChanged event
		/// </summary>
		public void AddObject(INotifyPropertyChange obj)
		{
			obj.PropertyChanged += new PropertyChangedHandler(obj_PropertyChanged);
		}

		/// <summary>
		/// Pravi undo redo
		/// </summary>
		private void obj_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (m_RequireUndo)
			{

				// Setting a property to the value it already has records nothing; object.Equals
				// also counts two nulls as equal.
				if (IsUndoableProperty(sender, e.Property) && !IsEquals(e.OldValue, e.NewValue))
				{
					UndoRedoStackItem item = new UndoRedoStackItem(sender, e.Property, e.OldValue);
					m_UndoStack.Push(item);
					// A new edit, not a redo, makes the redo values stale.
					if (!m_Redoing) m_RedoStack.Clear();
					OnUndoRedoChange();
				}
			}
			
		}

		/// <summary>
		/// Compare two values
		/// </summary>
		protected bool IsEquals(object oldValue, object newValue)
		{
			if (!object.Equals(oldValue, newValue))
				return false;
			else
				return true;
		}
		
		protected bool IsUndoableProperty(object obj, string property)
		{
			// Looks the property up by name on the sender's runtime type; marking it with
			// NotUndoablePropertyAttribute keeps its changes off both stacks.
			return !Attribute.IsDefined(obj.GetType().GetProperty(property), typeof(NotUndoablePropertyAttribute));
		}


		/// <summary>
		/// Remove unused object
		/// </summary>
		public void RemoveObject(INotifyPropertyChange obj)
		{
			// Unsubscribing works because a new delegate to the same method on the same manager
			// compares equal to the one added. Items owned by the object are then dropped from
			// both stacks, matched by reference.
			obj.PropertyChanged -= new PropertyChangedHandler(obj_PropertyChanged);
			m_UndoStack.Remove(obj);
			m_RedoStack.Remove(obj);
		}

		/// <summary>
		/// Undo !!!
		/// </summary>
		public void Undo()
		{
			if (UndoLevel > 0)
			{
				try
				{
					// Recording is off while the old value is written back, so the resulting
					// change event pushes no new undo item; finally turns recording on again even
					// when the write throws.
					m_RequireUndo = false;
					UndoRedoStackItem item = m_UndoStack.Pop();

					// Example: Color changed from red to blue left the undo item Color:red; here
					// Color:blue goes to the redo stack and Color is set back to red.
					item.Undo(this);
					OnUndo(item);
					OnUndoRedoChange();
				}
				catch(Exception er)
				{
					System.Windows.Forms.MessageBox.Show(er.Message);
				}
				finally
				{
					m_RequireUndo = true;
				}
			}
		}

		/// <summary>
		/// Redo !!!
		/// </summary>
		public void Redo()
		{
				try
				{
					if (RedoLevle > 0)
					{
						// Continuing the example, Color:blue is popped and set. The change event,
						// with recording on, pushes Color:red onto the undo stack again, and
						// m_Redoing keeps the rest of the redo stack.
						UndoRedoStackItem item = m_RedoStack.Pop();

						m_Redoing = true;
						item.Redo(this);
						OnRedo(item);
						OnUndoRedoChange();

					}


				}
				catch
				{
				}
				finally
				{
					// Reset in finally so later edits clear the redo stack again, also after an
					// exception, which the empty catch absorbs.
					m_Redoing = false;
				}
		}

		/// <summary>
		/// Pushes directly, without the undoable-property and equality checks and without clearing
		/// the other stack.
		/// </summary>
		public void AddToUndo(UndoRedoStackItem item)
		{
				m_UndoStack.Push(item);
				OnUndoRedoChange();
		}

		public void AddToRedo(UndoRedoStackItem item)
		{
			m_RedoStack.Push(item);
			OnUndoRedoChange();
		}


		#endregion

		#region Eventi

		public event EventHandler UndoEvent;

		public event EventHandler RedoEvent;

		public event EventHandler UndoRedoChange;

		protected void OnUndo(UndoRedoStackItem sItem)
		{
			if (UndoEvent != null)
				UndoEvent(this, EventArgs.Empty);
		}

		protected void OnRedo(UndoRedoStackItem sItem)
		{
			if (RedoEvent != null)
			RedoEvent(this, EventArgs.Empty);
		}


		protected void OnUndoRedoChange()
		{
			if (UndoRedoChange != null)
				UndoRedoChange(this, EventArgs.Empty);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			m_Owner = null;
			m_UndoStack.Clear();
			m_RedoStack.Clear();
		}

		#endregion

		#region Pomoshen kod


		/// <summary>
		/// One recorded step: the object, the property name and the value to write back.
		/// </summary>
		public class UndoRedoStackItem : IDisposable
		{
			#region members
			
			protected object m_Owner;

			protected string m_Property = "";

			protected object m_Value = "";
			#endregion

			#region ctor
			public UndoRedoStackItem(object owner, string property, object value)
			{
				m_Owner = owner;
				m_Property = property;
				m_Value = value;
			}

			~UndoRedoStackItem()
			{
				Dispose();
			}
			#endregion

			#region accessor
			public string Property
			{
				get { return m_Property; }
			}

			public object Value
			{
				get { return m_Value; }
			}

			public object Owner
			{
				get { return m_Owner; }
			}
			#endregion
			#region methodi
			public virtual void Undo(UndoRedoManager undoRedoManager)
			{
				// U drugi stek gi zemame predhodnite kako novi vrednosti i 
				// vrednostite ovie gi vrakjame vo objektot

				PropertyInfo pInfo = GetProperty(Owner, Property);
				
					// The value read now becomes the redo item, so a redo can restore what this
					// undo is about to replace.
					object oldValue = pInfo.GetValue(Owner, null);
					UndoRedoStackItem newItem = new UndoRedoStackItem(Owner, Property, oldValue);
			
					undoRedoManager.RedoStack.Push(newItem);
					pInfo.SetValue(Owner, Value, null);
				
			}

			public virtual void Redo(UndoRedoManager undoRedoManager)
			{
				PropertyInfo pInfo = GetProperty(Owner, Property);
				pInfo.SetValue(Owner, Value, null);
				
			}

			protected virtual PropertyInfo GetProperty(object owner, string property)
			{
				// Finds public instance properties only; a name that is not found gives null.
				return owner.GetType().GetProperty(property,
					BindingFlags.Public | BindingFlags.Instance |  BindingFlags.SetProperty);
			}

			public override string ToString()
			{
				return string.Format("{0} : {1}", Property, Value);
			}
			#endregion

			#region IDisposable Members

			public void Dispose()
			{
				m_Owner = null;
				m_Property = null;
				m_Value = null;
			}

			#endregion
		}

		public class UndoRedoStack : IEnumerable<UndoRedoManager.UndoRedoStackItem>
		{
			private Stack<UndoRedoManager.UndoRedoStackItem> m_Stack = new Stack<UndoRedoManager.UndoRedoStackItem>();

			/// <summary>
			/// Ctor
			/// </summary>
			public UndoRedoStack()
			{
			}

			/// <summary>
			/// Pops everything into a temporary stack, skipping items owned by obj, then pops them
			/// back, so the kept items stay in order: x, a, y with y on top becomes x, y with y
			/// still on top.
			/// </summary>
			public void Remove(object obj)
			{
				UndoRedoStack tempList = new UndoRedoStack();

				while (Count > 0)
				{
					UndoRedoStackItem sItem = Pop();

					if (!object.ReferenceEquals(sItem.Owner, obj))
					{
						tempList.Push(sItem);
					}

				}

				while (tempList.Count > 0)
				{
					Push(tempList.Pop());
				}

			}


			/// <summary>
			/// Internal, so code outside the assembly puts items on the stacks only through the
			/// manager.
			/// </summary>
			internal void Push(UndoRedoStackItem item)
			{
				m_Stack.Push(item);
			}

			internal UndoRedoStackItem Pop()
			{
				return m_Stack.Pop();
			}

			public int Count
			{
				get { return m_Stack.Count; }
			}

			public void Clear()
			{
				m_Stack.Clear();
			}


			#region IEnumerable<UndoRedoStackItem> Members

			/// <summary>
			/// Enumerates from the top, most recent item first.
			/// </summary>
			public IEnumerator<UndoRedoManager.UndoRedoStackItem> GetEnumerator()
			{
				return m_Stack.GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return m_Stack.GetEnumerator();
			}

			#endregion
		}

		#endregion

	}//kraj na klasata

	/// <summary>
	/// Marks a property whose changes UndoRedoManager does not record.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class NotUndoablePropertyAttribute : Attribute
	{

		/// <summary>
		/// Default ctor
		/// </summary>
		public NotUndoablePropertyAttribute() : base()
		{
		}

	}
}
