using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient {
	/// <summary>
	///  RemoteLoader (MBR) is used to load MainForm.
	/// </summary>
	public class RemoteLoader : MarshalByRefObject {

		private const string ASSEMBLY = "PELMEDEX.ThinClient.MainForm";
		private const string CLASS = "PELMEDEX.ThinClient.MainForm.MainApp";
		private const string METHOD = "Startup";

		private MethodInfo _method;
		private object _object;

		private bool _NeedToRestart;

		/// <summary>
		/// Reimplementing InitializeLifetimeService allows this object to be accessed
		/// remotely without needing to implement ILease.Renew on client-side.
		/// </summary>
		/// <returns>null</returns>
		public override object InitializeLifetimeService(){
			// A null lease means the remoting object never expires while the other domain holds
			// it.
			return null;
		}

		/// <summary>
		///  Load PELMEDEX.ThinClient.MainForm and setup method call
		/// </summary>
		public void Load(){

			// Remove the old files (.OLD* and .tmp)
			RemoveOldFiles();
			// Cleanup runs before the module is loaded, so backups from an earlier update are
			// removed on the next start.
			RemoveTmpFiles();

			// Driver code used to run/invoke the class method
			Assembly asm = AppDomain.CurrentDomain.Load(ASSEMBLY);
			Type type = asm.GetType(CLASS);
			_method = type.GetMethod(METHOD);

			_object = Activator.CreateInstance(type);
		}

		/// <summary>
		///  Invoke PELMEDEX.ThinClient.MainForm.
		/// </summary>
		public int Invoke(string[] p_Arguments, string[] p_Parameters){
			// Driver code used to run/invoke the class method
			object[] args = {this, p_Arguments, p_Parameters};

			// Checked after args is built but before the call; both fields are set only by Load.
			if((_method == null) || (_object == null)){
				throw new ApplicationException("You must call Load() before Invoke()");
			}
			return (int)_method.Invoke(_object, args);
		}

		public bool Run(){
			Application.Run();
			return _NeedToRestart;
		}

		/// <summary>     
		/// Performs the file updates     	  
		/// </summary>     
		/// <param name="p_NewFiles">A list of potentially new files,
		/// beginning from the installation root.</param>   
		/// <param name="p_TempFiles">A list of temporary files representing the
		/// new files to overwrite with</param>
		/// <param name="p_Restart">Boolean telling whether we need to restart</param>     
		public void PerformUpdates(string[] p_NewFiles, string[] p_TempFiles, bool p_Restart){
			string currentFolder = AppDomain.CurrentDomain.BaseDirectory;
			string fullFileName;
			string directoryName;
			int renameIndex;
            for (int i = 0; i < p_NewFiles.Length; ++i)
            {
                fullFileName = Path.Combine(currentFolder, p_NewFiles[i]);
                directoryName = Path.GetDirectoryName(fullFileName);
                renameIndex = 0;
                try
                {
                    // Rejecting here, inside the try, reports the file and moves on to the next
                    // one rather than aborting the rest of the update.
                    if (!IsInsideFolder(currentFolder, fullFileName))
                    {
                        throw new UnauthorizedAccessException("Update file is outside the installation folder: " + p_NewFiles[i]);
                    }
                    if (!Directory.Exists(directoryName))
                    {
                        // Make any missing directories
                        Directory.CreateDirectory(directoryName);
                    }
                    if (File.Exists(fullFileName))
                    {
                        // Backup the file before we overwrite it
                        for (renameIndex = 1; File.Exists(fullFileName + ".OLD" + renameIndex); renameIndex++) ;
                        // Picks the first unused backup suffix, so earlier backups are never
                        // overwritten: with a.dll.OLD1 and a.dll.OLD2 present, the file becomes
                        // a.dll.OLD3.
                        File.Move(fullFileName, fullFileName + ".OLD" + renameIndex);
                    }
                    // Entries are paired by index, so p_TempFiles must hold at least as many
                    // entries as p_NewFiles; a missing entry fails inside the try and is reported
                    // like any other error.
                    File.Move(p_TempFiles[i], fullFileName);
                }
                catch (Exception updateException)
                {
                    // Put the original back if its replacement could not be moved in.
                    if (renameIndex > 0 && !File.Exists(fullFileName) && File.Exists(fullFileName + ".OLD" + renameIndex))
                    {
                        try { File.Move(fullFileName + ".OLD" + renameIndex, fullFileName); }
                        catch (IOException) { }
                        catch (UnauthorizedAccessException) { }
                    }
                    // Each failure is shown and skipped, so one bad file does not stop the others
                    // from being installed.
                    LocalizedMessageBox.Show(updateException.Message);
                }
			}
			// Set after every file has been attempted, whatever failed; Run returns this once the
			// message loop ends.
			_NeedToRestart = p_Restart;
		}

		private static bool IsInsideFolder(string folder, string path) {
			string root = Path.GetFullPath(folder);
			if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
				root += Path.DirectorySeparatorChar;
			// The separator appended to root makes a sibling such as "App2" fail to match a root
			// of "App", and GetFullPath resolves ".." segments before the comparison.
			return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		private static void RemoveFiles(string match) {
			if (match == null || match == "")
				throw new ArgumentException("match is empty", "match");


			// Searches the folder holding this assembly, which may differ from the BaseDirectory
			// used by PerformUpdates.
			FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
			DirectoryInfo dir = new DirectoryInfo(fi.DirectoryName);

			// Delete all files matching the pattern
			FileInfo[] files = dir.GetFiles(match);
			foreach(FileInfo file in files){
				try{
					File.Delete(file.FullName);
				} catch(IOException) {
				    // Ignore the exception and gobble it up	
				} catch(UnauthorizedAccessException) {
				    // Ignore the exception and gobble it up
				} 
			}
		}
		public static void RemoveOldFiles(){
			RemoveFiles("*.OLD*");
		}
		public static void RemoveTmpFiles(){
			RemoveFiles("*.tmp");
		}
	}
}
