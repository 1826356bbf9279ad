// Stand-in for Xceed.Wpf.Toolkit (the Extended WPF Toolkit), which the package registry does not
// serve: only the IntegerUpDown control that the add-in's panels use, as a plain text box that
// holds a bounded integer.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Derives from TextBox and has no spinner buttons or arrow-key steps, unlike the toolkit's
    /// IntegerUpDown. Here the value changes only by typing or binding.
    /// </summary>
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MinValue));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MaxValue));

        /// <summary>
        /// A plain EventHandler with empty arguments here, whereas the toolkit raises a routed
        /// event that carries the old and new values.
        /// </summary>
        public event EventHandler ValueChanged;

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            var upDown = (IntegerUpDown)d;
            if (value is int number)
                return Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, number));
            return value;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (IntegerUpDown)d;
            var text = e.NewValue?.ToString() ?? string.Empty;
            if (upDown.Text != text)
                upDown.Text = text;
            upDown.ValueChanged?.Invoke(upDown, EventArgs.Empty);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (int.TryParse(Text, out var number))
                Value = number;
        }
    }
}
