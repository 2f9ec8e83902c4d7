// Stand-in for Silverlight's property system (System.Windows) of the phone's runtime, which these
// machines do not have: only the members that PinToStartAction calls.
namespace System.Windows
{
    using System.Collections.Generic;

    /// <summary>
    /// An object that keeps its own values of dependency properties.
    /// </summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return this.values.TryGetValue(dp, out value) ? value : dp.Metadata.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            this.values[dp] = value;
        }
    }

    /// <summary>
    /// A registered property; a value never set reads its metadata's default.
    /// </summary>
    public class DependencyProperty
    {
        private DependencyProperty(PropertyMetadata metadata)
        {
            this.Metadata = metadata;
        }

        internal PropertyMetadata Metadata { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(typeMetadata);
        }
    }

    /// <summary>
    /// The default value of a dependency property.
    /// </summary>
    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            this.DefaultValue = defaultValue;
        }

        internal object DefaultValue { get; private set; }
    }
}
