namespace PELMEDEX.ThinClient.Desktop.Reminders
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ReminderStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ReminderStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PELMEDEX.ThinClient.Desktop.Reminders.ReminderStrings", typeof(ReminderStrings).Assembly);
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
        
        internal static string DayPlural {
            get {
                return ResourceManager.GetString("DayPlural", resourceCulture);
            }
        }
        
        internal static string DaySingular {
            get {
                return ResourceManager.GetString("DaySingular", resourceCulture);
            }
        }
        
        internal static string ErrorCaption {
            get {
                return ResourceManager.GetString("ErrorCaption", resourceCulture);
            }
        }
        
        internal static string ErrorDismissing {
            get {
                return ResourceManager.GetString("ErrorDismissing", resourceCulture);
            }
        }
        
        internal static string ErrorOpening {
            get {
                return ResourceManager.GetString("ErrorOpening", resourceCulture);
            }
        }
        
        internal static string ErrorSnoozing {
            get {
                return ResourceManager.GetString("ErrorSnoozing", resourceCulture);
            }
        }
        
        internal static string HourPlural {
            get {
                return ResourceManager.GetString("HourPlural", resourceCulture);
            }
        }
        
        internal static string HourSingular {
            get {
                return ResourceManager.GetString("HourSingular", resourceCulture);
            }
        }
        
        internal static string MinutePlural {
            get {
                return ResourceManager.GetString("MinutePlural", resourceCulture);
            }
        }
        
        internal static string MinuteSingular {
            get {
                return ResourceManager.GetString("MinuteSingular", resourceCulture);
            }
        }
        
        internal static string MultipleSelectedReminderDueOnFormat {
            get {
                return ResourceManager.GetString("MultipleSelectedReminderDueOnFormat", resourceCulture);
            }
        }
        
        internal static string ReminderDueInFormat {
            get {
                return ResourceManager.GetString("ReminderDueInFormat", resourceCulture);
            }
        }
        
        internal static string ReminderDueInNow {
            get {
                return ResourceManager.GetString("ReminderDueInNow", resourceCulture);
            }
        }
        
        internal static string ReminderFormTitleFormat {
            get {
                return ResourceManager.GetString("ReminderFormTitleFormat", resourceCulture);
            }
        }
        
        internal static string ReminderOverdue {
            get {
                return ResourceManager.GetString("ReminderOverdue", resourceCulture);
            }
        }
        
        internal static string SingleSelectedReminderDueOnFormat {
            get {
                return ResourceManager.GetString("SingleSelectedReminderDueOnFormat", resourceCulture);
            }
        }
        
        internal static string SnoozeDurationFormat {
            get {
                return ResourceManager.GetString("SnoozeDurationFormat", resourceCulture);
            }
        }
    }
}
