/*
 * Lets the designer's property grid edit a reference's proxied properties. When the selected
 * object is a BaseDesignableObjectReference, GetSelectedObject gives the grid a ProxyObject built
 * over the reference's PropertyProxies instead of the object itself. ProxyObject answers the
 * grid's property queries with one ProxyDescriptor per proxy, in list order. ProxyDescriptor reads
 * and writes straight through to its proxy's Value, so edits land on the proxies and not on
 * whatever component the grid passes in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Base.UI
{
    /// <summary>
    /// The property grid for references: it shows the editable properties a reference lists (its PropertyProxy entries),
    /// by their labels; other objects show as in the plain grid.
    /// </summary>
    public class DesignableObjectPropertyGridEx : DesignableObjectPropertyGrid
    {
        protected override object GetSelectedObject(IDesignableObject designableObject)
        {
            BaseDesignableObjectReference reference = designableObject as BaseDesignableObjectReference;
            // Any other object takes the base grid's choice; because the check uses a cast with
            // as, a null object also takes the base path.
            return reference != null ? new ProxyObject(reference.PropertyProxies) : base.GetSelectedObject(designableObject);
        }

        /// <summary>Shows a list of property proxies to the property grid as the properties of one object.</summary>
        private sealed class ProxyObject : CustomTypeDescriptor
        {
            private readonly IList<PropertyProxy> _proxies;

            public ProxyObject(IList<PropertyProxy> proxies)
            {
                _proxies = proxies;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            /// <summary>
            /// The attributes filter is ignored, so every proxy is shown. A fresh descriptor set is
            /// built on each call.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
                foreach (PropertyProxy proxy in _proxies)
                {
                    descriptors.Add(new ProxyDescriptor(proxy));
                }
                return new PropertyDescriptorCollection(descriptors.ToArray());
            }

            /// <summary>
            /// The grid passes this owner back to GetValue and SetValue, which ignore it and go to
            /// the proxy.
            /// </summary>
            public override object GetPropertyOwner(PropertyDescriptor pd)
            {
                return this;
            }
        }

        private sealed class ProxyDescriptor : PropertyDescriptor
        {
            private readonly PropertyProxy _proxy;

            /// <summary>
            /// The proxy's Name is the descriptor's key, while the label the grid shows comes from
            /// the proxy's DisplayName.
            /// </summary>
            public ProxyDescriptor(PropertyProxy proxy)
                : base(proxy.Name, null)
            {
                _proxy = proxy;
            }

            public override string DisplayName { get { return _proxy.DisplayName; } }
            public override Type ComponentType { get { return typeof(ProxyObject); } }
            public override bool IsReadOnly { get { return _proxy.IsReadOnly; } }
            public override Type PropertyType { get { return _proxy.PropertyType; } }
            /// <summary>
            /// Reset is never offered and nothing reports a value to serialize, so the grid marks
            /// no value as changed from a default.
            /// </summary>
            public override bool CanResetValue(object component) { return false; }
            public override object GetValue(object component) { return _proxy.Value; }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { _proxy.Value = value; }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
