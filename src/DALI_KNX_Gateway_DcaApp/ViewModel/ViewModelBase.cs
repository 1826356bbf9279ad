/*
 * Base view model that provides property change notification, a setter that checks for changes,
 * and a Dispose that drops every PropertyChanged subscriber.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	/// <summary>
	/// Base class for view models.
	/// </summary>
	public class ViewModelBase : INotifyPropertyChanged, IDisposable
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// delegate, even if a handler unsubscribes between them.
			var handler = PropertyChanged;
			handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
		{
			// The comparison uses object.Equals, so, for example, setting 3 over 3 returns false
			// and raises nothing.
			if (object.Equals(storage, value))
			{
				return false;
			}
			else
			{
				storage = value;
				this.RaisePropertyChanged(propertyName);
				return true;
			}
		}

		protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			OnPropertyChanged(propertyName);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		public virtual void Dispose()
		{
			PropertyChanged = null;
		}

	}
}
