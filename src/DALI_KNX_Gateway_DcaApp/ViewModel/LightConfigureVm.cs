/*
 * A view model with no members beyond what ViewModelBase supplies.
 */
using System.ComponentModel;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	class LightConfigureVm : ViewModelBase, INotifyPropertyChanged
	{ }
}
