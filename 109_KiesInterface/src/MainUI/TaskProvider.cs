/*
 * Models one progress task shown in the main UI: title, range and current value, display options,
 * status, item type and IMEI. Each setter changes state only when the new value differs, then
 * raises Updated so listeners can redraw; Title and Current also raise PropertyChanged for
 * bindings. Abort and Complete are reachable only through the ITaskProvider interface and just
 * fire Aborted or Completed; neither changes TaskStatus.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics;

using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.Interface;
using Kies.Interface.Device;

namespace Kies.Interface.MainUI
{
	public class TaskProvider : ITaskProvider, INotifyPropertyChanged
	{
		#region Event
		public event Action<ITaskProvider> Updated;

		public event Action<ITaskProvider> Aborted;

		public event Action<ITaskProvider> Completed;
		#endregion Event

		/// <summary>
		/// This is an explicit implementation, so callers need an ITaskProvider reference to abort;
		/// it only notifies listeners.
		/// </summary>
		void ITaskProvider.Abort()
		{
			if (Aborted != null)
				Aborted(this);
		}

		void ITaskProvider.Complete()
		{
			if (Completed != null)
				Completed(this);
		}
		#region Field

		private string _title = "";
		/// <summary>
		/// The default range is 0 to 100 with unit "%", so Current reads as a percentage unless
		/// Min, Max or UnitFormat change. Nothing keeps Current within Min and Max.
		/// </summary>
		private int _min = 0;
		private int _max = 100;
		private int _current = 0;
		private bool _isShowAbortButton = true;
		/// <summary>
		/// Because this is a public field, assigning it directly bypasses the IsIndeterminate
		/// setter, leaving IsShowValue and Updated untouched.
		/// </summary>
		public bool _isIndeterminate = false;
		private string _UnitFormat = "%";
		private bool _isShowValue = true;
		private string _ItemType = "";
		private string _IMEI = "";
		private TaskStatus _taskStatus = TaskStatus.Standby;

		#endregion Field

		#region property

		public string Title
		{
			get { return _title; }
			set
			{
				if (this._title != value)
				{
					this._title = value;
					if (this.Updated != null)
						this.Updated(this);
					// Updated fires before PropertyChanged, so task listeners see the new title
					// before bindings do.
					OnPropertyChanged("Title");
				}
			}
		}

		public Int32 Min
		{
			get { return _min; }
			set
			{
				if (this._min != value)
				{
					this._min = value;
					// Min, Max, IsShowAbortButton and the other non-Title, non-Current setters
					// raise only Updated, so bindings on them do not refresh.
					if (this.Updated != null)
						this.Updated(this);
				}
			}
		}

		public Int32 Max
		{
			get { return _max; }
			set
			{
				if (this._max != value)
				{
					this._max = value;
					if (this.Updated != null)
						this.Updated(this);
				}
			}
		}


		public Int32 Current
		{
			get { return _current; }
			set
			{
				if (this._current != value)
				{
					this._current = value;
					if (this.Updated != null)
						this.Updated(this);
					OnPropertyChanged("Current");
				}
			}
		}

		public bool IsShowAbortButton
		{
			get { return _isShowAbortButton; }
			set
			{
				if (this._isShowAbortButton != value)
				{
					this._isShowAbortButton = value;
					if (this.Updated != null)
						this.Updated(this);
				}
			}
		}

		public bool IsIndeterminate
		{
			get { return _isIndeterminate; }
			set
			{
				if (this._isIndeterminate != value)
				{
					this._isIndeterminate = value;
					// Indeterminate progress hides the value. This nested setter can raise Updated
					// itself, so one change here may raise Updated twice: for example, setting
					// true from false fires once for IsShowValue and once below.
					IsShowValue = !value;
					if (this.Updated != null)
						this.Updated(this);
				}
			}
		}

		public string UnitFormat
		{
			get
			{
				return _UnitFormat;
			}
			set
			{
				// Compared by string value, not reference, so assigning an equal string raises
				// nothing.
				if (!this._UnitFormat.Equals(value))
				{
					this._UnitFormat = value;
					if (this.Updated != null)
						this.Updated(this);
				}
			}
		}

		public bool IsShowValue
		{
			get { return _isShowValue; }
			set
			{
				if (this._isShowValue != value)
				{
					this._isShowValue = value;
					if (this.Updated != null)
						this.Updated(this);
				}
			}
		}


		public TaskStatus TaskStatus
		{
			get
			{
				return _taskStatus;
			}
			set
			{
				if (this._taskStatus != value)
				{
					this._taskStatus = value;
					if (this.Updated != null)
						this.Updated(this);
				}
			}
		}

		public string ItemType
		{
			get
			{
				return _ItemType;
			}
			set
			{
				if (!this._ItemType.Equals(value))
				{
					this._ItemType = value;
					if (this.Updated != null)
						this.Updated(this);
				}
			}
		}

		public string IMEI
		{
			get
			{
				return _IMEI;
			}
			set
			{
				if (!this._IMEI.Equals(value))
				{
					this._IMEI = value;
					if (this.Updated != null)
						this.Updated(this);
				}
			}
		}

		/// <summary>
		/// Plain auto-property: changing it raises neither Updated nor PropertyChanged.
		/// </summary>
		public bool IsDelayRemoved { get; set; }

		#endregion property
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#region Debugging Aides

		/// <summary>
		/// Marked Conditional on DEBUG, so calls to this method are removed from builds without
		/// that symbol.
		/// </summary>
		[Conditional("DEBUG")]
		[DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				string msg = "Invalid property name: " + propertyName;

				// With ThrowOnInvalidPropertyName false, an unknown name only builds the message
				// and is otherwise ignored.
				if (this.ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}

		/// <summary>
		/// Returns whether an exception is thrown
		/// when an invalid property name is passed to the VerifyPropertyName method.
		/// The default value is false, but subclasses used by unit tests might 
		/// override this property's getter to return true.
		/// </summary>
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

		#endregion // Debugging Aides
		#endregion
		/// <summary>
		/// Raises this object's PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">The property that has a new value.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public virtual void OnPropertyChanged(string propertyName)
		{
			// The event is raised on the caller's thread; no dispatcher marshaling happens here.
			if (this.PropertyChanged != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				this.PropertyChanged(this, e);
			}
		}

		public virtual void OnPropertyChanged(params string[] propertyNames)
		{
			// Raises one event per name, in array order; an empty array raises none.
			foreach (var propertyName in propertyNames)
			{
				OnPropertyChanged(propertyName);
			}
		}
	}
}
