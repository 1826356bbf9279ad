/*
 * Command whose behavior comes from two settable delegates; with neither set, it can always
 * execute and executing does nothing.
 */
using System;
using System.Windows.Input;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	class DelegateCommand : ICommand
	{
		public bool CanExecute(object parameter)
		{
			if (CanExecuteFunc == null)
			{
				return true;
			}

			return CanExecuteFunc(parameter);
		}
		public event EventHandler CanExecuteChanged;

		public void Execute(object parameter)
		{
			if (ExecuteAction == null)
			{
				return;
			}

			ExecuteAction(parameter);
		}

		public Action<object> ExecuteAction { get; set; }
		public Func<object, bool> CanExecuteFunc { get; set; }
	}
}
