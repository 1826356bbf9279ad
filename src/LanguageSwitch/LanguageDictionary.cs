using System;
using System.Collections.Generic;
using System.Globalization;
namespace LanguageSwitch
{
    /// <summary>
    /// Base of the language dictionaries. Loaded dictionaries are registered by culture name, so
    /// LanguageContext can find the one of a culture again to unload it.
    /// </summary>
    public abstract class LanguageDictionary
    {
        /// <summary>
        /// Loaded dictionaries by culture name.
        /// </summary>
        private static readonly Dictionary<string, LanguageDictionary> mDictionaries = new Dictionary<string, LanguageDictionary>();

        /// <summary>
        /// Name of the culture whose texts this dictionary holds.
        /// </summary>
        public abstract string CultureName
        { get; }

        /// <summary>
        /// Returns the loaded dictionary of the culture, or null when none is loaded. Nothing is
        /// created here.
        /// </summary>
        /// <param name="theCulture">locale information.</param>
        public static LanguageDictionary GetDictionary(CultureInfo theCulture)
        {
            LanguageDictionary theDictionary;
            if (theCulture != null && mDictionaries.TryGetValue(theCulture.Name, out theDictionary))
                return theDictionary;
            return null;
        }

        /// <summary>
        /// Returns the loaded dictionary of the culture. When none is loaded, the factory creates
        /// one, which is registered and then loaded. Without a factory, or when the factory gives
        /// null, the result is null.
        /// </summary>
        /// <param name="theCulture">locale information.</param>
        /// <param name="theFactory">creates the dictionary of a culture.</param>
        public static LanguageDictionary GetDictionary(CultureInfo theCulture, Func<CultureInfo, LanguageDictionary> theFactory)
        {
            LanguageDictionary theDictionary = GetDictionary(theCulture);
            if (theDictionary == null && theCulture != null && theFactory != null)
            {
                theDictionary = theFactory(theCulture);
                if (theDictionary != null)
                {
                    mDictionaries[theCulture.Name] = theDictionary;
                    theDictionary.OnLoad();
                }
            }
            return theDictionary;
        }

        /// <summary>
        /// Unloads the texts and removes this dictionary from the loaded ones.
        /// </summary>
        public void Unload()
        {
            OnUnload();
            foreach (KeyValuePair<string, LanguageDictionary> theKv in mDictionaries)
            {
                if (theKv.Value == this)
                {
                    mDictionaries.Remove(theKv.Key);
                    break;
                }
            }
        }

        /// <summary>
        /// Translates the key for a property of the given type (used by <see cref="LanguageConverter"/>).
        /// </summary>
        /// <param name="theKey">The dictionary key.</param>
        /// <param name="theParamName">The name of the target property.</param>
        /// <param name="theDefaultValue">default value, used when the key does not exist.</param>
        /// <param name="theType">type of the target property.</param>
        /// <returns>the translation</returns>
        public object Translate(string theKey, string theParamName, object theDefaultValue, Type theType)
        {
            return OnTranslate(theKey, theParamName, theDefaultValue, theType);
        }

        /// <summary>
        /// Loads the texts. Called once, right after the dictionary is registered.
        /// </summary>
        protected abstract void OnLoad();

        /// <summary>
        /// Unloads the texts.
        /// </summary>
        protected abstract void OnUnload();

        /// <summary>
        /// Translates the key into a value of the given type.
        /// </summary>
        protected abstract object OnTranslate(string theKey, string theParamName, object theDefaultValue, Type theType);
    }
}
