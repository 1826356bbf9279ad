/*
 * Extension that assigns a backing field and raises a change event only when the value differs
 * under the default equality comparer. When the raise callback is null, the field is still
 * assigned but nothing is raised.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	public static class NotifyPropertyChangedExtension
	{
		public static void MutateVerbose<TField>(this INotifyPropertyChanged instance,
			ref TField field, TField newValue, System.Action<PropertyChangedEventArgs> raise,
			[CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<TField>.Default.Equals(field, newValue)) return;
			field = newValue;
			if (raise == null) return;
			raise(new PropertyChangedEventArgs(propertyName));
		}
	}
}
