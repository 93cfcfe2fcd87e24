/*
 * Holds a column header's display text and sort state, and raises PropertyChanged each time either
 * property is assigned so that bound views can refresh. Each setter calls OnPropertyChanged. That
 * method first checks the name against the object's properties in debug builds, then fires the
 * event if there are subscribers. ToString returns the header text, so a plain display of the
 * object shows its title.
 */
using System;
using System.ComponentModel;

namespace Kies.UI.Controls {
	public class ColumnHeaderInfo : INotifyPropertyChanged {
		#region Field
		private string _header;
		/// <summary>
		/// Starts as SortedType.Nan until a constructor or the setter changes it.
		/// </summary>
		private SortedType _columnSortedType = SortedType.Nan; 
		#endregion

		#region Constructor
		public ColumnHeaderInfo() { }

		public ColumnHeaderInfo(string headerName) {
			this.Header = headerName;
		}

		public ColumnHeaderInfo(string headerName, SortedType type) {
			this.Header = headerName;
			this.ColumnSortedType = type;
		} 
		#endregion

		#region Property
		public string Header {
			get { return _header; }
			set {
				_header = value;
				OnPropertyChanged("Header");
			}
		}

		public SortedType ColumnSortedType
		{
			get { return _columnSortedType; }
			set {
				_columnSortedType = value;
				OnPropertyChanged("ColumnSortedType");
			}
		} 
		#endregion


		#region Method
		public override string ToString() {
			return Header;
		} 
		#endregion

		#region Event

		#region INotifyPropertyChanged
		#region Member
		private bool _ThrowOnInvalidPropertyName;
		#endregion

		#region Implementation
		/// <summary>
		/// Because of the Conditional attribute, calls to this method are dropped unless DEBUG is
		/// defined; even then, an unknown name only throws when ThrowOnInvalidPropertyName returns
		/// true.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		[System.Diagnostics.DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName) {
			if( TypeDescriptor.GetProperties(this)[propertyName] == null ) {
				string msg = "Invalid property name: " + propertyName;

				if( this.ThrowOnInvalidPropertyName )
					throw new Exception(msg);
			}
		}
		protected virtual bool ThrowOnInvalidPropertyName {
			get { return _ThrowOnInvalidPropertyName; }
			private set { _ThrowOnInvalidPropertyName = value; }
		}
		public event PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged(string propertyName) {
			this.VerifyPropertyName(propertyName);
			// Copying the delegate to a local first means a subscriber removed between the null
			// check and the call can't turn handler into null.
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if( handler != null ) {
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}
		public void OnPropertyChanged(params string[] propertyNames) {
			foreach( string propertyName in propertyNames ) {
				this.OnPropertyChanged(propertyName);
			}
		} 
		#endregion
		#endregion

		#endregion
	}
}
