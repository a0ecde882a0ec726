namespace PELMEDEX.ThinClient.Plugins
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// This defines the required properties exposed by our plugins
    /// </summary>
    public interface IPluginIdentity
    {
        /// <summary>
        /// A programmer's way of identifying this plugin
        /// </summary>
        string GetKeyName();

        /// <summary>
        /// A human readable way of identifying this plugin, two word max.
        /// </summary>
        string GetDescription();

        /// <summary>
        /// An itemized, less than twenty item point, item for ever 20-30 wpm, human readible 
        /// itemized list explaining the purpose of this plugin.  Required to be less than 120 words.
        /// </summary>
        string GetLongDescription();

        /// <summary>
        /// Indicates whether a certain type is implemented.
        /// </summary>
        /// <param name="baseType"></param>
        /// <returns></returns>
        System.Type GetImplementedType(Type baseType);

        /// <summary>
        /// Is this portion of the client required to operate (as opposed to being demand loaded).
        /// The simplistic model here is that all plugins in a directory marked "required" must 
        /// load and no exceptions can escape the plugin.  These plugins cannot be de-activated,
        /// while plugins marked "optional" can be de-activated and are loaded when required, or
        /// explicitly as well.
        /// </summary>
        bool ShouldBeRequired();

        /// <summary>
        /// The first subclass of Licenses is Definition, which refers to the features that the plug-in will provide.  
        ///  Some example definitions are as follows:
        ///      WinUI
        ///      Java
        ///      Javac
        ///      ERNIE_Video
        ///      AGENT_Video
        ///      ODBC
        ///  As you can see from these examples, any value is valid.  If they are not actually used within IC Server, they won't mean anything.
        /// </summary>
        ReadOnlyCollection<string> GetLicenses();
    }
}
