/*
 * Holds the one application-wide culture and its translation dictionary, and raises
 * PropertyChanged so bindings on Dictionary refresh when the language switches. Until it is set,
 * Culture falls back to the calling thread's UI culture. Setting it unloads the old culture's
 * dictionary, switches the thread's UI culture, then gets a new dictionary from
 * LanguageDictionary.GetDictionary through the factory. SetFactory must run before the first
 * Culture assignment for its factory to be used.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
namespace LanguageSwitch
{
    public sealed class LanguageContext : INotifyPropertyChanged
    {
        public static readonly LanguageContext Instance = new LanguageContext();
        private CultureInfo mCultureInfo;
        private LanguageDictionary mDictionary;
        private Func<CultureInfo, LanguageDictionary> mFactory;

        private LanguageContext()
        {
        }

        public CultureInfo Culture
        {
            get
            {
                if (mCultureInfo == null)
                {
                    mCultureInfo = Thread.CurrentThread.CurrentUICulture;
                }
                return mCultureInfo;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), "Culture may not be null");
                }
                // CultureInfo has no == overload, so this compares references: a separate object
                // for the same culture name still counts as a change.
                if (value != mCultureInfo)
                {
                    if (mCultureInfo != null)
                    {
                        LanguageDictionary theOldDict = LanguageDictionary.GetDictionary(mCultureInfo);
                        if (theOldDict != null)
                            theOldDict.Unload();
                    }
                    mCultureInfo = value;
                    // Only the calling thread's UI culture is changed.
                    Thread.CurrentThread.CurrentUICulture = mCultureInfo;
                    // Dictionary is replaced before the Culture event fires, so handlers of that
                    // event already see the new dictionary.
                    Dictionary = LanguageDictionary.GetDictionary(mCultureInfo, mFactory);
                    OnPropertyChanged("Culture");
                }
                else
                {
                    // Covers assigning the culture the getter already defaulted to: there is no
                    // change event, but the missing dictionary is still loaded.
                    if (mDictionary == null)
                        Dictionary = LanguageDictionary.GetDictionary(mCultureInfo, mFactory);
                }
            }
        }

        public LanguageDictionary Dictionary
        {
            get
            {
                return mDictionary;
            }
            set
            {
                // Null or the same instance is ignored, so a loaded dictionary can't be cleared
                // through this setter.
                if (value != null && value != mDictionary)
                {
                    mDictionary = value;
                    OnPropertyChanged("Dictionary");
                }
            }
        }

        public LanguageContext SetFactory(Func<CultureInfo, LanguageDictionary> theFactory)
        {
            mFactory = theFactory;
            return this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
