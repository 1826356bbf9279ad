// Stand-in for the ETS SDK: the dialog that asks for a device's BCU key, here a text box for the
// key (decimal) and an OK button.
using System.Windows;
using System.Windows.Controls;

namespace Knx.Ets.Sdk.Dialogs
{
    public class BcuKeyDialog : Window
    {
        private readonly TextBox _keyBox = new TextBox { Margin = new Thickness(8) };

        public BcuKeyDialog()
        {
            Title = "BCU key";
            SizeToContent = SizeToContent.WidthAndHeight;
            var ok = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(8) };
            ok.Click += (sender, args) => DialogResult = true;
            var panel = new StackPanel { MinWidth = 200 };
            panel.Children.Add(_keyBox);
            panel.Children.Add(ok);
            Content = panel;
        }

        public uint BcuKey => uint.TryParse(_keyBox.Text, out var key) ? key : 0;
    }
}
