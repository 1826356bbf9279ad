using System;
using System.Windows.Data;
using System.Windows.Markup;
namespace LanguageSwitch
{
    /// <summary>
    /// markup to instantiate administration.
    /// </summary>
    [ContentProperty("Parameters")]
    public class Translate : MarkupExtension
    {
        /// <summary>
        /// The attached Key lets the key sit on the target element when the extension itself has no
        /// Key.
        /// </summary>
        public static readonly System.Windows.DependencyProperty KeyProperty =
            System.Windows.DependencyProperty.RegisterAttached(
              "Key", typeof(string), typeof(Translate), new System.Windows.UIPropertyMetadata(string.Empty));
        private System.Windows.DependencyProperty mProperty;
        private System.Windows.DependencyObject mTarget;

		private readonly System.Collections.ObjectModel.Collection<BindingBase> mParameters =
			new System.Collections.ObjectModel.Collection<BindingBase>();
		private string mKey;
        private object mDefault;

		/// <summary>
		/// Initializes a new instance of the <see cref="Translate"/> class. 
		/// </summary>
		public Translate()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Translate"/> class. 
		/// </summary>
		/// <param name="key">administration key (key in language xml file)</param>
		public Translate(string key)
		{
			mKey = key;
		}

		/// <summary>
		/// Gets or sets default text. This text is used, when key not exists.
		/// </summary>
		public object Default
		{
			get
			{
			    return mDefault;
			}
		    set
			{
				mDefault = value;
			}
		}

		/// <summary>
		/// Gets or sets administration key
		/// </summary>
		[ConstructorArgument ("key")]
		public string Key
		{
			get
			{
			    return mKey;
			}
		    set
			{
				mKey = value;
			}
		}

		/// <summary>
		/// Gets collection of parameters
		/// The parameters are passed in string.Format call as argument
		/// </summary>
		public System.Collections.ObjectModel.Collection<BindingBase> Parameters
		{
			get
			{
			    return mParameters;
			}
		}
        /// <summary>
        /// get key property from object. (attached property). Key propertyname is "Key".
        /// </summary>
        /// <param name="theObject">object instance</param>
        /// <returns>property content</returns>
        public static string GetKey(System.Windows.DependencyObject theObject)
        {
            return (string)theObject.GetValue(KeyProperty);
        }
        /// <summary>
        /// set key property of object. (attached property)
        /// </summary>
        /// <param name="theObject">object instance</param>
        /// <param name="theValue">new property value</param>
        public static void SetKey(System.Windows.DependencyObject theObject, string theValue)
        {
            theObject.SetValue(KeyProperty, theValue);
        }

        /// <summary>
        /// ProvideValue-Replacement-Method. Bindes the administration dictionary to current object.
        /// </summary>
        /// <param name="theServiceProvider">The service provider.</param>
        /// <returns>the markup object's value</returns>
        public override object ProvideValue(IServiceProvider theServiceProvider)
        {
            System.Windows.Markup.IProvideValueTarget targetProvider = theServiceProvider.GetService(typeof(System.Windows.Markup.IProvideValueTarget)) as System.Windows.Markup.IProvideValueTarget;
            if (targetProvider == null)
                return this;

            System.Windows.DependencyProperty theTargetProperty = targetProvider.TargetProperty as System.Windows.DependencyProperty;
            System.Windows.DependencyObject theTargetObject = targetProvider.TargetObject as System.Windows.DependencyObject;
            //if binding is applied to non dependency property, then return this.
            if (theTargetProperty == null || theTargetObject == null)
                return this;

            mTarget = theTargetObject;
            mProperty = theTargetProperty;

            return BindDictionary(theServiceProvider);
        }

        /// <summary>
        /// Generates a language dependend attached property or binding using the key or parameter.
        /// If marked with key then the attached property (key is member of class) is changed .
        /// If parameters exists then administration works with a <see cref="MultiBinding"/> Else a <see cref="Binding"/> is returned.
        /// </summary>
        /// <param name="theServiceProvider">Cannot be null. Provier for various services</param>
        /// <returns>the value which substitutes the markup object </returns>
        private object BindDictionary(IServiceProvider theServiceProvider)
        {
            // An explicit Key takes precedence over the attached Key on the target.
            string theStringKey = mKey ?? GetKey(mTarget);
            string thePropertyName = mProperty.Name;

            // With no key, Default is returned directly and no binding is made, so this text never
            // follows language changes.
            if (string.IsNullOrEmpty(theStringKey))
                return mDefault;

            // This one-way binding to LanguageContext.Instance.Dictionary re-runs the converter
            // whenever Dictionary raises PropertyChanged. That is what switches texts live.
            Binding theBinding = new Binding("Dictionary");
            theBinding.Source = LanguageContext.Instance;
            theBinding.Mode = BindingMode.OneWay;
            LanguageConverter theLanguageConverter = new LanguageConverter(theStringKey, thePropertyName, mDefault);
            if (mParameters.Count == 0)
            {
                theBinding.Converter = theLanguageConverter;
                return theBinding.ProvideValue(theServiceProvider);
            }
            else
            {
                // The dictionary binding is always the first child, and the Parameters bindings
                // follow in their declared order.
                MultiBinding theMultiBinding = new MultiBinding();
                theMultiBinding.Mode = BindingMode.OneWay;
                theMultiBinding.Converter = theLanguageConverter;
                theMultiBinding.Bindings.Add(theBinding);
                if (string.IsNullOrEmpty(theStringKey) && (mParameters[0] as Binding) == null)
                {
                    throw new ArgumentException("Key binding parameter must be the first parameter element, and of type Binding");
                }
                foreach (BindingBase parameterBinding in mParameters)
                {
                    // Every Parameters entry must be a Binding. Other BindingBase types throw
                    // InvalidCastException here.
                    Binding paramBinding = (Binding)parameterBinding;
                    theMultiBinding.Bindings.Add(paramBinding);
                }
                return theMultiBinding.ProvideValue(theServiceProvider);
            }
        }

    }
}
