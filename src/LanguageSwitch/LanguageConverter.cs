using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
namespace LanguageSwitch
{
    /// <summary>
    /// Converter of the bindings made by <see cref="Translate"/>. The bound value is the current
    /// <see cref="LanguageDictionary"/> of LanguageContext, so a language change runs the
    /// translation again.
    /// </summary>
    public class LanguageConverter : IValueConverter, IMultiValueConverter
    {
        private readonly string mKey;
        private readonly string mPropertyName;
        private readonly object mDefault;

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageConverter"/> class.
        /// </summary>
        /// <param name="theKey">administration key (key in language xml file)</param>
        /// <param name="thePropertyName">name of the target property</param>
        /// <param name="theDefault">default value, used when the key does not exist</param>
        public LanguageConverter(string theKey, string thePropertyName, object theDefault)
        {
            mKey = theKey;
            mPropertyName = thePropertyName;
            mDefault = theDefault;
        }

        /// <summary>
        /// Translates the key for the target property's type. Without a dictionary the default is
        /// returned.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            LanguageDictionary theDictionary = value as LanguageDictionary;
            if (theDictionary == null)
                return mDefault;
            return theDictionary.Translate(mKey, mPropertyName, mDefault, targetType);
        }

        /// <summary>
        /// values[0] is the dictionary and the rest are the Parameters bindings in their order: the
        /// translated text is the format and the parameters are its arguments.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            LanguageDictionary theDictionary = values[0] as LanguageDictionary;
            object theFormat = (theDictionary == null) ? mDefault : theDictionary.Translate(mKey, mPropertyName, mDefault, typeof(object));
            return string.Format(culture, (theFormat as string) ?? string.Empty, values.Skip(1).ToArray());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("This is oneway converter, so ConvertBack is not supported");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("This is oneway converter, so ConvertBack is not supported");
        }
    }
}
