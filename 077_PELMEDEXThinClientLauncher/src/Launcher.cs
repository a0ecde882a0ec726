using System;

namespace PELMEDEX.ThinClient.Launcher
{
    /// <summary>
    /// Starts the main client the way its launcher does: a client AppDomain holding a <see cref="RemoteLoader"/>, which
    /// loads PELMEDEX.ThinClient.MainForm and calls MainApp.Startup(loader, args, customParameters) on this STA thread.
    /// Startup runs the bootstrapper, the settings editor (unless a settings file is given), the connect, the password
    /// check and the main window's message loop, and returns the exit code.
    /// </summary>
    public static class Launcher
    {
        /// <summary>Custom parameters are name/value pairs; "product" names the client to the server (credentials, About).</summary>
        private static readonly string[] s_CustomParameters = { "product", "InteractionClient" };

        [STAThread]
        public static int Main(string[] args)
        {
            AppDomain domain = AppDomain.CreateDomain("InteractionClient", null, AppDomain.CurrentDomain.SetupInformation);
            RemoteLoader loader = (RemoteLoader)domain.CreateInstanceAndUnwrap(typeof(RemoteLoader).Assembly.FullName, typeof(RemoteLoader).FullName);
            loader.Load();
            return loader.Invoke(args, s_CustomParameters);
        }
    }
}
