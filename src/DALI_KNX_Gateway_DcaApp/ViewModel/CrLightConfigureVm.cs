/*
 * A view model that exposes a replaceable list of scene names and raises PropertyChanged whenever
 * a different list is assigned.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	public class CrLightConfigureVm : ViewModelBase, INotifyPropertyChanged
	{
		#region View Data Bindings and GUI-related Commands
		/**************************** Data bindings ************************************/

		public event PropertyChangedEventHandler PropertyChanged;


		private List<string> _crSceneList = new List<string>();
		public List<string> CrSceneList
		{
			get { return _crSceneList; }

			set
			{
				// This compares references, so adding items to the existing list raises no
				// notification; only assigning another list does.
				if (_crSceneList != value)
				{
					_crSceneList = value;
					if (PropertyChanged != null)
					{
						PropertyChanged(this, new PropertyChangedEventArgs("CrSceneList"));
					}
				}
			}
		}
		#endregion
	}
}
