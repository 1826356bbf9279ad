using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using System.Linq;
using System.Text;
using System.Xml;
namespace LanguageSwitch
{
    /// <summary>
    /// xmllanguagedictionary: the entries are in a seperated file
    /// The file can be created either manually or with an serializer
    /// how to proceed with a self-designed dictionary :
    ///  1.) first derive from this class
    ///  2.) override the abstract method "OnLoad()"
    ///  3.) before the base.OnLoad() call, the inherited class should load their translations in a protected member collection (<see cref="mTranslations"/>)
    ///  4.) invokes mTranslations.clear() in method OnUnLoad()
    /// if client uses static factory method <see cref="LoadDictionary"/> the language will be changed automatically 
    /// </summary>
    public class XmlLangDictionary : LanguageDictionary
    {
        /// <summary>
        /// Stores the translations.
        /// </summary>
        private static Dictionary<string, string> mTranslations = new Dictionary<string, string>();

        /// <summary>
        /// culture name property. Public access. Needed for serializing this class. (may change later).
        /// </summary>
        public override string CultureName
        { get; }

        /// <summary>
        /// Constructs a <see cref="XmlLangDictionary"/> object.
        /// </summary>
        /// <param name="theCulture">locale information.</param>
        public XmlLangDictionary(CultureInfo theCulture)
        {
            CultureName = theCulture.Name;

            // The file is chosen by two-letter code only, so "de-DE" and "de-AT" both load
            // "de.xml" from the languages folder.
            string fileName = MainWindowVm.DirectoryPath + "\\languages\\" + theCulture.TwoLetterISOLanguageName + ".xml";

            // Loading replaces the shared static table, so it changes the texts seen by every
            // instance and by the static Get calls.
            LoadXmlTranslationFile(fileName);
        }

        /// <summary>
        /// Loads the XML translation file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public static void LoadXmlTranslationFile(String fileName)
        {
            // A missing file returns silently. If the table was just unloaded, Get then yields the
            // default texts.
            if (String.IsNullOrEmpty(fileName) || ! File.Exists(fileName))
            {
                return;
            }

            try
            {
                XmlDocument theDoc = new XmlDocument();
                theDoc.Load(fileName);
                XmlElement theDocElement = theDoc.DocumentElement;
                if (theDocElement != null)
                {
                    // The table is cleared only after the file has parsed and has a root element.
                    // A load error leaves the previous texts intact.
                    mTranslations.Clear();
                    foreach (object theChildObject in theDocElement.ChildNodes)
                    {
                        XmlNode theChild = ((XmlNode)theChildObject);
                        if (theChild is XmlElement)
                        {
                            XmlElement theChildElement = theChild as XmlElement;
                            string key = theChildElement.GetAttribute("id");
                            // A literal backslash-n in the file becomes a real newline. For
                            // example, "A\nB" displays on two lines.
                            string value = theChildElement.InnerText.Replace(@"\n", "\n");
                            // With duplicate ids, the first one in the file wins.
                            if (!mTranslations.ContainsKey(key))
                                mTranslations.Add(key, value);
                        }
                    }
                }

            }
            catch (Exception theEx)
            {
                // Every load error is logged and swallowed, so callers never see an exception.
                MainWindowVm.Log.WritingLog("XmlLangDictionary", theEx.Message);
            }
        }

        /// <summary>
        /// Determines the string specified by the key. (if no such key exists, the parameter theId is returned).
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="defaultText">default text. This text is returned, if the id not exists.</param>
        /// <returns>
        /// The string
        /// </returns>
        public static string Get(string id, string defaultText)
        {
            string theTranslation;
            // Lookup order is the translation, then a non-empty defaultText, then string.Empty.
            if (!string.IsNullOrEmpty(id) && mTranslations.TryGetValue(id, out theTranslation))
            {
                return theTranslation;
            }
            else if (!string.IsNullOrEmpty(defaultText))
            {
                return defaultText;
            }

            return string.Empty;
        }

        /// <summary>
        /// Determines the string specified by the key. (if no such key exists, the parameter theId is returned).
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>the string</returns>
        public static string Get(string id)
        {
            // A missing key yields string.Empty, not the id.
            return Get(id, null);
        }

        /// <summary>
        /// Serializes this instance to the filename.
        /// </summary>
        /// <param name="xmlFileName">Filename of the new dictionary xml file.</param>
        public static void Serialize(string xmlFileName)
        {
            XmlTextWriter textWriter = new XmlTextWriter(xmlFileName, Encoding.UTF8);
            textWriter.Formatting = Formatting.Indented;
            textWriter.Indentation = 2;
            textWriter.IndentChar = ' ';
            // this should write out a nicely formatted file            
            textWriter.WriteStartDocument();
            // open
            textWriter.WriteStartElement("texts");
            // The lang attribute comes from the current UI culture, not from the file that was
            // loaded.
            textWriter.WriteAttributeString("lang", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            textWriter.WriteComment("available texts");
            // go through the dictionary
            foreach (KeyValuePair<string, string> theKv in mTranslations.OrderBy(key => key.Key))
            {
                textWriter.WriteStartElement("text");
                textWriter.WriteAttributeString("id", theKv.Key);
                textWriter.WriteString(theKv.Value);
                textWriter.WriteEndElement();
            }
            // close 
            textWriter.WriteEndElement();
            textWriter.WriteEndDocument();
            textWriter.Close();
        }

        /// <summary>
        /// Loads the dictionary.
        /// </summary>
        public static LanguageDictionary LoadDictionary(CultureInfo theCulture)
        {
            // Its signature matches Func<CultureInfo, LanguageDictionary>, so it can be passed to
            // LanguageContext.SetFactory.
            return new XmlLangDictionary(theCulture);
        }

        /// <summary>
        /// ASSIST: overwrite this function in derived class to load the additional texts
        /// </summary>
        protected override void OnLoad()
        {
        }

        /// <summary>
        /// ASSIST: overwrite this function in derived class to unload all texts
        /// </summary>
        protected override void OnUnload()
        {
            // This clears the shared static table, so unloading any instance empties the texts for
            // all of them.
            mTranslations.Clear();
        }

        /// <summary>
        /// Translates the specified dictionary key into a value with the specified param and default value.
        /// This is the "main-routine" for language translations.
        /// </summary>
        /// <param name="theKey">The dictionary key.</param>
        /// <param name="theParamName">The parameter name. Used for formatting the string value with value <see cref="string.Format(string,object[])"/> </param>
        /// <param name="theDefaultValue">default value.</param>
        /// <param name="theType">System type. Indicates the type of the resulting parameter.</param>
        /// <returns>the translation</returns>
        protected override object OnTranslate(string theKey, string theParamName, object theDefaultValue, System.Type theType)
        {
            // theDefaultValue must be a string or null. This cast is outside the try, so any other
            // type throws to the caller.
            string theTextResult = Get(theKey, (string)theDefaultValue);

            object theValue;
            try
            {
                // typeof(object) gets the raw text. Any other type is converted from the text, for
                // example "12" to a double for a size property.
                if (theType == typeof(object))
                {
                    theValue = theTextResult;
                }
                else
                {
                    theValue = TypeDescriptor.GetConverter(theType).ConvertFromString(theTextResult);
                }
            }
            catch (Exception theEx)
            {
                // If conversion fails, the unconverted default is returned.
                theValue = theDefaultValue;
                MainWindowVm.Log.WritingLog(string.Format("XmlLangDictionaryTranslate {0}", theValue), theEx.Message);
            }

            return theValue;
        }
    }
}
