#pragma warning disable 1591

namespace PELMEDEX.ThinClient.Interactions {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ContactTypesRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ContactTypesRes() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PELMEDEX.ThinClient.Interactions.ContactTypesRes", typeof(ContactTypesRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CONTACTTYPES_ATTENDANTPROFILES {
            get {
                return ResourceManager.GetString("CONTACTTYPES_ATTENDANTPROFILES", resourceCulture);
            }
        }
        
        internal static string CONTACTTYPES_CONTROLTEXT {
            get {
                return ResourceManager.GetString("CONTACTTYPES_CONTROLTEXT", resourceCulture);
            }
        }
        
        internal static string CONTACTTYPES_STANDALONEPHONES {
            get {
                return ResourceManager.GetString("CONTACTTYPES_STANDALONEPHONES", resourceCulture);
            }
        }
        
        internal static string CONTACTTYPES_STATIONGROUPS {
            get {
                return ResourceManager.GetString("CONTACTTYPES_STATIONGROUPS", resourceCulture);
            }
        }
        
        internal static string CONTACTTYPES_STATIONS {
            get {
                return ResourceManager.GetString("CONTACTTYPES_STATIONS", resourceCulture);
            }
        }
        
        internal static string CONTACTTYPES_USERS {
            get {
                return ResourceManager.GetString("CONTACTTYPES_USERS", resourceCulture);
            }
        }
        
        internal static string CONTACTTYPES_WORKGROUPS {
            get {
                return ResourceManager.GetString("CONTACTTYPES_WORKGROUPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0.
        /// </summary>
        internal static string DoNotTranslate_LVCONTACTTYPES_HEIGHT {
            get {
                return ResourceManager.GetString("DoNotTranslate_LVCONTACTTYPES_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0.
        /// </summary>
        internal static string DoNotTranslate_LVCONTACTTYPES_WIDTH {
            get {
                return ResourceManager.GetString("DoNotTranslate_LVCONTACTTYPES_WIDTH", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
