//
// GPInstall.cs  Great Plains Install Helper
//

using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Configuration.Install;
using System.Reflection;
using System.Security;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace PELMEDEX.Integrations.PlugIn.GreatPlains
{
	/// <summary>
	/// Installer class to register and unregister the server component.
	/// </summary>
	[RunInstaller(true)]
	public class GPInstall : System.Configuration.Install.Installer
	{
		/// <summary>
		/// The name of the Great Plains assembly.
		/// </summary>
		public static string s_GreatPlainsAssemblyName = "PELMEDEX.Integrations.GreatPlains";
		
		/// <summary>
		/// Performs Installation actions
		/// </summary>
		/// <param name="stateSaver"></param>
		public override void Install(IDictionary stateSaver)
		{	
			Context.LogMessage("Starting Install() to put our changes into the Great Plains dictionary.");

			try 
			{
				// find where Great Plains is installed and put our .DIC entry in the 
				// DYANMICS.SET file.
				string strGP = GetGPPath();
				if (strGP=="")
				{
					Exception ex = new Exception(Localization.LoadString("GP_NOT_INSTALLED"));
					throw ex;
				}
				
				string[]	records = new string[3];
				string		theInsert = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string		tempPath = Path.Combine(strGP, "dynamics.set");
				int			numEntries = 0;
				int			origRecs = 0;
				bool		found = false;

				string		record;					// buffer for readline
				ArrayList	outlines = new ArrayList();		// output buffer
				string s;
			
				// The dictionary entries want the install folder in their own path form. For
				// example, "C:\Apps\Plug" becomes ":C:\Apps\Plug" after the Insert. Remove(3,1)
				// then drops the backslash after the drive letter, and Replace turns the rest into
				// ":C:Apps/Plug".
				s = theInsert;
				// dictionary uses ':' instead of ':\' and UNIX pathname spec
				s = s.Insert(0,":");
				s = s.Remove(3,1);
				s = s.Replace('\\', '/');

				// open file for reading.
				StreamReader f = new StreamReader(tempPath);
				// The first line of dynamics.set holds the product count. It is followed by one id
				// line and one name line per product, then the dictionary path lines. Reading
				// stops at the line carrying our product name, because then nothing needs writing.
				while ((record = f.ReadLine()) != null && !found)
				{
					if (numEntries == 0)
					{
						// Convert.ToInt32 throws if the first line is not a number. The catch
						// below logs that and rethrows, so the install fails before the file is
						// touched.
						origRecs = Convert.ToInt32(record);
					}
					// look for our product entry in the list
					if (record.IndexOf("Minevel Call Control")<0)
					{
						numEntries++;
					}
					else
					{
						found=true;
					}
					outlines.Add(record);
				}
				f.Close();

				// If the product line was never found, every line was read and numEntries equals
				// the total line count. A second install that finds the line leaves the file
				// unchanged.
				if (!found)
				{
					// write updated settings
					int i = 0;
					using (StreamWriter o = new StreamWriter(tempPath, false))
					{
						o.WriteLine(Convert.ToString(origRecs + 1));
						i = 1;
						while(i < (2*origRecs)+1)
						{
							// write out existing product entries
							o.WriteLine(outlines[i]);
							i++;
						}
						// Our id/name pair is placed after the existing pairs. That keeps the pair
						// section and the path section in the same order.
						o.WriteLine("4363");
						o.WriteLine("Minevel Call Control");
						
						// i continues from 2*origRecs+1, so the remaining lines copied here are
						// the existing dictionary paths, up to the last line read.
						while(i < numEntries)
						{
							// write out existing dictionary paths
							o.WriteLine(outlines[i]);
							i++;
						}
						// Three path lines follow our pair, all pointing into the install folder
						// built above. Uninstall relies on these three staying together, with
						// R4363 last.
						o.WriteLine(s + "/MINEVEL.DIC");
						o.WriteLine(s + "/F4363.DIC");
						o.WriteLine(s + "/R4363.DIC");
						o.Close();
					}
				}
			}
			catch(SecurityException se)
			{
				Context.LogMessage(se.Message);
				throw se;
			}
			catch(Exception ex)
			{
				Context.LogMessage(ex.Message);
				throw ex;
			}
			
			try
			{
				//Put us into the COM registry, just in case that is required for GP to find us.
				string assemblyFullPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), s_GreatPlainsAssemblyName);
				assemblyFullPath += ".dll";
				// The Great Plains assembly is expected as a .dll in the same folder as this
				// installer's assembly.
				Assembly assembly = Assembly.LoadFrom(assemblyFullPath);
				RegistrationServices registrationServices = new RegistrationServices();
				// SetCodeBase records the file location in the registry, so COM can load the
				// assembly from that folder.
				registrationServices.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
			}
			catch(SecurityException se)
			{
				Context.LogMessage(se.Message);
				throw se;
			}
			catch(Exception ex)
			{
				Context.LogMessage(ex.Message);
				throw ex;
			}

			Context.LogMessage("Now calling base.Install(stateServer)");
			// This is reached only if both steps above succeed, since each catch logs and
			// rethrows.
			base.Install (stateSaver);
		}

		/// <summary>
		/// Does user specific uninstall actions
		/// </summary>
		/// <param name="savedState"></param>
		public override void Uninstall (IDictionary savedState)
		{
			Context.LogMessage("Calling RemoveGP() to clear our changes to the Great Plains dictionary.");
			
			try 
			{
				string strGP = GetGPPath();
				if (strGP=="")
				{
					Exception ex = new Exception(Localization.LoadString("GP_NOT_INSTALLED"));
					throw ex;
				}
			
				string		integrationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string		tempPath = Path.Combine(strGP, "dynamics.set");
				int			numEntries = 0;
				int			origRecs;
				bool		found = false;
				bool		bFirstEntry = false;

				string		record;					// buffer for readline
				ArrayList	outlines = new ArrayList();		// output buffer

				// open file for reading.
				StreamReader f = new StreamReader(tempPath);
				// Unlike Install, the whole file is read. Lines to drop are removed from outlines
				// as their marker line is met.
				while ((record = f.ReadLine()) != null)
				{
					if (!bFirstEntry && numEntries == 0)
					{
						// The first line is the product count. It is written back one lower on the
						// assumption that our pair is present.
						origRecs = Convert.ToInt32(record);
						record = Convert.ToString(origRecs -1);
						outlines.Add(record);
						bFirstEntry = true;
						numEntries++;
					}
					else if (record.IndexOf("Minevel Call Control") >= 0)
					{
						// The name line is not kept, and RemoveAt drops the id line added just
						// before it, so the whole pair is removed.
						outlines.RemoveAt(outlines.Count-1);
						numEntries -= 1;
					}
					else if (record.IndexOf("R4363") > 0)
					{
						// The R4363 line is not kept, and the two removals drop the MINEVEL and
						// F4363 lines added just before it. The check uses > 0 because our paths
						// start with ':'.
						outlines.RemoveAt(outlines.Count-1);
						outlines.RemoveAt(outlines.Count-1);
						numEntries -=2;
						found = true;
					}
					else
					{
						numEntries++;
						outlines.Add(record);
					}
				}
				f.Close();

				// The file is rewritten only when our path lines were found. Otherwise the lowered
				// count in outlines is discarded.
				if (found)
				{
					int i = outlines.Count;
					int iOutlineCounter = 0;
				
					// write updated settings
					using (StreamWriter o = new StreamWriter(tempPath, false))
					{
						while(iOutlineCounter < i)
						{
							o.WriteLine(outlines[iOutlineCounter]);
							iOutlineCounter++;
						}
						o.Close();
					}
				}
			}
			catch(SecurityException se)
			{
				Context.LogMessage(se.Message);
				throw se;
			}
			catch(Exception ex)
			{
				Context.LogMessage(ex.Message);
				throw ex;
			}
			
			try
			{
				//Remove us from the COM registry.
				string assemblyFullPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), s_GreatPlainsAssemblyName);
				assemblyFullPath += ".dll";
				Assembly assembly = Assembly.LoadFrom(assemblyFullPath);
				RegistrationServices registrationServices = new RegistrationServices();
				// This undoes the COM registration made during Install, using the same assembly
				// path.
				registrationServices.UnregisterAssembly(assembly);
			}
			catch(SecurityException se)
			{
				Context.LogMessage(se.Message);
				throw se;
			}
			catch(Exception ex)
			{
				Context.LogMessage(ex.Message);
				throw ex;
			}

			Context.LogMessage("Now calling base.Unstall(stateServer)");
			base.Uninstall (savedState);
		}

		/// <summary>
		/// Determine path to Great Plains installation.
		/// </summary>
		/// <returns></returns>
		public string GetGPPath()
		{
			string		strGP = "";

			// Version 8.0 keeps the install folder under Install\AppPath.
			RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Great Plains\8.0");
			if (rk!=null)
			{
				Context.LogMessage(@"HKLM\Software\Microsoft\Great Plains\8.0 found");
				RegistryKey rkSub = rk.OpenSubKey("Install");
				if (rkSub!=null)
				{
					strGP = (string)rkSub.GetValue("AppPath");
					Context.LogMessage("Great Plains 8: AppPath='"+strGP+"'");
				}
			}
			else
			{
				// Other versions are looked up under the DEFAULT instance's SETUP key. The other
				// installed instances are only logged.
				RegistryKey rkRoot = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Business Solutions\Great Plains");
				if (rkRoot!=null)
				{
					string[] instances = (string[])rkRoot.GetValue("InstalledInstances");
					Context.LogMessage(@"HKLM\Software\Microsoft\Business Solutions\Great Plains found with installed instances:'"+String.Join(",", instances)+"'");
					Context.LogMessage("SubkeyNames: '"+String.Join(",",rkRoot.GetSubKeyNames())+"'");
					RegistryKey rk2 = rkRoot.OpenSubKey(@"DEFAULT\SETUP");
					if (rk2!=null)
					{
						strGP = (string)rk2.GetValue("AppPath");
						string strVersion = (string)rk2.GetValue("Version");
						Context.LogMessage("Great Plains version '"+strVersion+"' AppPath='"+strGP+"'");
					}
				}
			}

			// The result stays an empty string when neither key is present. Install and Uninstall
			// treat that as Great Plains not being installed.
			return strGP;
		}
	}
}
