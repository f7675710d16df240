using System.Collections;
using System.Collections.Generic;
using obtarix.framework.data.binding;

namespace obtarix.framework.data
{
    /// <summary>
    /// Keeps its values in a key store. GET gives the default for a key that is unset or holds null.
    /// SET stores the value and, when it differs from the stored one, pushes it to every one-way
    /// binding that maps the key (see Binding).
    /// </summary>
    public class DependencyObject
    {
        private readonly Hashtable values = new Hashtable();
        internal readonly List<BindingRelationship> bindings = new List<BindingRelationship>();

        public DependencyObject()
        {
        }

        public object GET(string key, object def = null)
        {
            object value = values[key];
            return value == null ? def : value;
        }

        public void SET(string key, object value)
        {
            object old = values[key];
            values[key] = value;
            if (!Equals(old, value))
            {
                Binding.push(this, key, value);
            }
        }
    }
}
