/*
 * Lets a binding close a window: attached to a Window, this behaviour closes it once its bound
 * Close value becomes true.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	public class WindowCloseBehaviour : Behavior<Window>
	{
		public static readonly DependencyProperty CloseProperty =
			DependencyProperty.Register("Close", typeof(bool), typeof(WindowCloseBehaviour), new FrameworkPropertyMetadata(false, OnCloseChanged));

		private static void OnCloseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var target = ((WindowCloseBehaviour)d).AssociatedObject;
			var val = (bool)e.NewValue;

			// Only a change to true closes the window. Setting false does nothing, and setting
			// true while it is already true raises no change.
			if (val)
			{
				target.Close();
			}
		}

		public bool Close
		{
			get { return (bool)GetValue(CloseProperty); }
			set { SetValue(CloseProperty, value); }
		}
	}
}
