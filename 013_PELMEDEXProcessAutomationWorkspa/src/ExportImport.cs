/*
 * Moves flow items between the workspace and single-file packages built on System.IO.Packaging.
 * Export serializes one member to XML (or falls back to its raw stored XML), writes it as a part
 * under a "{category}s" folder, and links it with a package relationship of type "Flows".
 * ExtractPackageParts reverses this: it follows every "Flows" relationship, derives the item
 * category from the part's folder name, and deserializes each part through the workspace.
 * ImportFile and ImportPAA both resolve clashes with the flow cache by name first and by Id
 * second; ImportFile may prompt and adds members to the workspace itself, while ImportPAA never
 * prompts and only returns the members it built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
// using PELMEDEX.ProcessAutomation.Interface.Constants;  // binds nothing in the tree
using PELMEDEX.ProcessAutomation.Workspace.Properties;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	/// <summary>
	/// Import/Export functionality for Flow Items
	/// </summary>
	public static class ExportImport
	{
		/// <summary>
		/// Both services are looked up once, when the class is first used, and are shared by every
		/// method here; the `as` casts leave a field null if the manager returns another type.
		/// </summary>
		private static ProcessAutomationService _PAS = ServicesManager.Get(typeof(ProcessAutomationService), true) as ProcessAutomationService;
		private static IFlowCache _FlowCache = ServicesManager.Get(typeof(IFlowCache)) as IFlowCache;
		private const string extension = "paa";

		#region Public Methods
		/// <summary>
		/// Import a Flow from an export file.
		/// </summary>
		public static void Import()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.AddExtension = true;
			dlg.CheckPathExists = true;
			dlg.DefaultExt = extension;
			dlg.DereferenceLinks = true;
			dlg.ShowHelp = false;
			dlg.Title = Resources.Import_Title;
			dlg.ValidateNames = true;
			dlg.Filter = Resources.Export_Import_Filter;

			// Prompting is on for this entry point, so a name clash with a live flow asks the user
			// to replace the flow or rename the import.
			if (dlg.ShowDialog() == DialogResult.OK) 
			{
                List<IWorkspaceMember> importedWrospaceMemberList;

			    if(!ImportFile(dlg.FileName, true, out importedWrospaceMemberList))
			    {
			        _PAS.ShowMessage(null,
                        Resources.Error_Import_Failed,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
			    }
                else if (importedWrospaceMemberList.Count == 1 && importedWrospaceMemberList[0].RevisionedDesignableObject != null)
			    {
                    // The editor opens only when exactly one member came in and it holds a loaded
                    // object; multi-item imports stay in the workspace unopened.
                    _PAS.Workspace.Open(importedWrospaceMemberList[0].RevisionedDesignableObject);
			    }
			}
		}

		/// <summary>
		/// Import from a file.
		/// </summary>
		internal static bool ImportFile(string fileName, bool promptToReplace, out List<IWorkspaceMember> importedWorkspaceMembersList)
		{
		    // Holds the AddMember result for the latest object processed, so the method's return
		    // value reflects the last item added rather than every item.
		    bool ret = false;
            importedWorkspaceMembersList = new List<IWorkspaceMember>();

			try 
			{
				// This will import either a single file or a zip (package).
				if (!File.Exists(fileName)) return false;

				Collection<IRevisionedDesignableObject> extractedObjects = new Collection<IRevisionedDesignableObject>();
				ExtractPackageParts(fileName, extractedObjects);

				if (extractedObjects.Count == 0) 
				{
					_PAS.ShowMessage(null,
						Resources.Error_Import_Failed, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error, 
						MessageBoxDefaultButton.Button1);
				}
				else 
				{
					foreach (IRevisionedDesignableObject importedObj in extractedObjects) 
					{
						// Returning false here stops processing, so objects after this one are not
						// imported.
						RevisionedDesignableObjectDefinition definition = (RevisionedDesignableObjectDefinition)importedObj.GetType();

						if (definition == null) return false;

						FlowItem flowItem = null;

						FlowItem currentItemById = _FlowCache.GetFlowItemById(definition.Category, importedObj.Id);

						// If we find a flow with the same name as the import, and same Id,
						// we will replace it anyway.
						FlowItem currentItemByName = _FlowCache.GetFlowItemByName(definition.Category, importedObj.Name);

						IWorkspaceMember workspaceMember = null;

						// A name match takes precedence over an Id match: a clash on name updates
						// or renames, while a clash on Id alone only gives the import a fresh Id.
						if (currentItemByName != null) 
						{
							// A deleted item, or a call with prompting off, is replaced silently
							// by taking the branch below.
							if (!currentItemByName.IsDeleted && promptToReplace != false) 
							{
								ImportOptionsPrompt prompt = new ImportOptionsPrompt(currentItemByName, importedObj);

								// Returning true on cancel means the caller reports success even
								// if nothing was added.
								if (prompt.ShowDialog(_PAS.NativeParentWindow) == DialogResult.Cancel) 
								{
									// When you cancel at this point, nothing more is imported.
									return true;
								} 
								else if (prompt.Replace) 
								{
									flowItem = currentItemByName;
								} 
								else 
								{
									// Change the ID and name, import.
									importedObj.Id = Guid.NewGuid().ToString();
                                    importedObj.Name = prompt.NewName;
								}
							}
							else 
							{
								flowItem = currentItemByName;
							}
						}
						else if (currentItemById != null) 
						{
							// Same Id but a different name: a new Guid keeps the existing item
							// untouched and the import becomes a separate flow.
							flowItem = null;
							importedObj.Id = Guid.NewGuid().ToString();
						}

						if (flowItem != null) 
						{
                            // Reuses the workspace member for this Id when it is a
                            // WorkspaceMember; otherwise a new member wraps the imported object.
                            workspaceMember = _PAS.Workspace.GetWorkspaceMemberById(importedObj.Id);

						    WorkspaceMember internalWorkspaceMember = workspaceMember as WorkspaceMember;
						    if(internalWorkspaceMember == null)
						    {
						        workspaceMember = internalWorkspaceMember = new WorkspaceMember(importedObj);
						    }

							// Any existing lock, by this user or another, is broken so the replace
							// can check the member out; if CheckOut still fails the object is
							// skipped.
							if (internalWorkspaceMember.IsCheckedOut) internalWorkspaceMember.ForceUnlock();
							if (internalWorkspaceMember.IsLockedByOther) internalWorkspaceMember.ForceUnlock();

							if (!internalWorkspaceMember.CheckOut(false)) continue;

                            internalWorkspaceMember.RevisionedDesignableObject = importedObj;                            
							// The imported object takes the member's current version as its
							// revision, so a replace continues the existing numbering.
							internalWorkspaceMember.RevisionedDesignableObject.Revision = internalWorkspaceMember.Version;						
						}
						else 
						{
							// Items with no name or Id clash start their history at revision "1".
							importedObj.Revision = "1";
                            workspaceMember = new WorkspaceMember(importedObj);
						}
						
						// Add to the workspace.
						ret = _PAS.InternalWorkspace.AddMember(workspaceMember);

					    // Only members the workspace accepted are reported back to the caller.
					    if(ret)
					    {
					        importedWorkspaceMembersList.Add(workspaceMember);
					    }
					}
				}
			}
			catch (Exception x) 
			{
				// Exceptions, including a missing or unreadable package, are traced and swallowed;
				// the method then returns whatever ret held at that point.
				TraceTopics.Workspace.exception(x);
			}

			return ret;
		}

		/// <summary>
		/// Import flows from an exported .paa file.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="importedWorkspaceMembersList">Workspace Members created or changed by the import.</param>
		internal static bool ImportPAA(string fileName, out List<IWorkspaceMember> importedWorkspaceMembersList)
		{
            // Unlike ImportFile, this path never prompts, never adds members to the workspace, and
            // always builds a new WorkspaceMember for an update instead of looking up the existing
            // one.
            importedWorkspaceMembersList = new List<IWorkspaceMember>();

			try
			{
				// This will import either a single file or a zip (package).
				if (!File.Exists(fileName)) return false;

				Collection<IRevisionedDesignableObject> extractedObjects =
					new Collection<IRevisionedDesignableObject>();
				ExtractPackageParts(fileName, extractedObjects);

				if (extractedObjects.Count == 0) return false;
				else 
				{
					foreach (IRevisionedDesignableObject obj in extractedObjects) 
					{
						RevisionedDesignableObjectDefinition definition = (RevisionedDesignableObjectDefinition)obj.GetType();
						if (definition == null) return false;

						FlowItem flowItem = null;

						FlowItem currentItemById = _FlowCache.GetFlowItemById(definition.Category, obj.Id);
						FlowItem currentItemByName = _FlowCache.GetFlowItemByName(definition.Category, obj.Name);
						WorkspaceMember wm = null;

						if (currentItemByName != null) 
						{
							// A name match is always treated as an update, with no option to
							// rename.
							flowItem = currentItemByName;
						}
						else if (currentItemById != null) 
						{
							flowItem = null;
							obj.Id = Guid.NewGuid().ToString();
						}

						if (flowItem != null) 
						{
							// This is an update.
                            wm = new WorkspaceMember(obj);

							if (wm.IsCheckedOut) wm.ForceUnlock();
							if (wm.IsLockedByOther) wm.ForceUnlock();
							// A member that cannot be checked out is left out of the result list.
							if (!wm.CheckOut(false)) continue;

							wm.RevisionedDesignableObject = obj;                            
							wm.RevisionedDesignableObject.Revision = wm.Version;						
						}
						else 
						{
							// This is completely new.
							obj.Revision = "1";
							wm = new WorkspaceMember(obj);
						}

                        importedWorkspaceMembersList.Add(wm);
					}
				}
			}
			catch (Exception x) 
			{
				TraceTopics.Workspace.exception(x);                
			}

			// Success means at least one member was built; exceptions are traced and only shorten
			// that list.
			return importedWorkspaceMembersList.Count > 0;
		}

		/// <summary>
        /// Export Flows to a file.
        /// </summary>
        public static void Export(IWorkspaceMember member)
        {
			using (ScopeTrace tracer = TraceTopics.Workspace.scope("ExportImport.Export"))
			{
				GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);

				// The body reads members through this cast, so the export works from the
				// WorkspaceMember's object and its head revision.
				WorkspaceMember mbr = member as WorkspaceMember;
                
                IRevisionedDesignableObject designableObject = mbr.RevisionedDesignableObject;
                FlowItem internalFlowItem = mbr.HeadRevisionFlowItem;

			    if(designableObject == null && internalFlowItem == null)
			    {
			        TraceTopics.Workspace.error("DesignableObject and Item is null. Member={}", member.ToString());
                    return;
			    }

				SaveFileDialog dlg = new SaveFileDialog();
				dlg.AddExtension = true;
				dlg.CheckPathExists = true;
				dlg.CreatePrompt = false;
				dlg.DefaultExt = extension;
				dlg.DereferenceLinks = true;
				dlg.OverwritePrompt = true;
				dlg.ShowHelp = false;
				dlg.Title = Resources.Export_Title;
				dlg.ValidateNames = true;
				// The suggested name comes from a format resource that is given the cleaned name,
				// the version and the extension.
				dlg.FileName = 
                    string.Format(Resources.Export_Filename,
                        RemoveInvalidFilenameCharacters(member.Name),
					    member.Version,
					    extension);
				dlg.Filter = Resources.Export_Import_Filter;

				if (dlg.ShowDialog() == DialogResult.OK) 
				{
					try 
					{
						// FileMode.Create overwrites any existing file; the dialog's overwrite
						// prompt is the only guard.
						Package package = Package.Open(dlg.FileName, FileMode.Create);
					    try
					    {
					        RevisionedDesignableObjectDefinition flowTypeDef = (RevisionedDesignableObjectDefinition)member.Category;
					        // The folder "{category}s" and the relationship type "Flows" below
					        // must stay in step with ExtractPackageParts, or import finds nothing.
					        // Example: category Flow, name "My Flow", version 3 gives
					        // "Flows/My%20Flow-v3.xml".
					        string finalPart = string.Format(@"{0}s/{1}-v{2}.xml",
					                                         flowTypeDef.Category.ToString(),
					                                         Uri.EscapeDataString(RemoveInvalidFilenameCharacters(member.Name)),
					                                         member.Version);

					        PackagePart packagePart = package.CreatePart(PackUriHelper.CreatePartUri(new Uri(finalPart,
					                                                                                         UriKind.Relative)),
					                                                     "text/xml");

					        byte[] byteOutput = null;

					        // A loaded member is serialized from its in-memory object; if that
					        // throws, the stored raw XML is used instead and the user is warned
					        // that the export may hold an old version.
					        if (member.IsLoaded)
					        {
					            try
					            {
					                byteOutput = DoXmlHelper.Serialize(designableObject, "urn:pelmedex:processautomation");
					            }
					            catch (Exception x)
					            {
					                TraceTopics.Workspace.exception(x);

                                    byteOutput = AttemptToFetchRawXml(mbr);

					                _PAS.ShowMessage(null,
					                                 Resources.Error_Export_Failed_Old_Version,
					                                 MessageBoxButtons.OK,
					                                 MessageBoxIcon.Error,
					                                 MessageBoxDefaultButton.Button1);
					            }
					        }
					        else
					        {
                                // An unloaded member has no object to serialize, so the raw XML is
                                // fetched from storage.
                                byteOutput = AttemptToFetchRawXml(mbr);
					        }

					        if (byteOutput != null)
					        {
					            // Position is reset so CopyStream reads from the first byte; the
					            // "Flows" relationship is created only when bytes were written, so
					            // a package without it yields nothing on import.
					            CopyStream(new MemoryStream(byteOutput) {Position = 0}, packagePart.GetStream());
					            package.CreateRelationship(packagePart.Uri, TargetMode.Internal, "Flows");
					        }
					        else if (designableObject != null)
					        {
					            TraceTopics.Workspace.error("null buffer back from serialize for object: {}", designableObject.ToString());
					        }

					    }
					    finally
					    {
					        // Closing the package flushes the part and relationship to disk, so it
					        // runs even when writing fails.
					        if (package != null) package.Close();
					    }

						
					}
					catch (Exception) 
					{
						// Any failure while creating or writing the package is reported with the
						// generic export error, without tracing the exception.
						_PAS.ShowMessage(null,
                            Resources.Error_Export_Failed, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error, 
                            MessageBoxDefaultButton.Button1);
					}
				}
			}
        }

	    /// <summary>
	    /// Shows the export error and returns null when the raw XML cannot be read or comes back
	    /// empty; callers treat null as nothing to write.
	    /// </summary>
	    private static byte[] AttemptToFetchRawXml(WorkspaceMember internalMember)
	    {
	        byte[] buffer;
            if (internalMember.GetRawMemberXml(out buffer) != ConfigStatus.Success || buffer == null)
            {
                _PAS.ShowMessage(null,
                    Resources.Error_Export_Failed,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);

                return null;
            }

	        return buffer;
	    }
		#endregion

		#region Private Methods

		/// <summary>
		/// Extract all flow parts from the package
		/// </summary>
		private static bool ExtractPackageParts(string packagePath, Collection<IRevisionedDesignableObject> extractedObjects) 
		{
			TraceTopics.Workspace.status("Openning package at: {}", packagePath);

			// Package.Open is outside the try, so a missing or invalid file throws to the caller,
			// whose catch traces it.
			Package pkg = Package.Open(packagePath, FileMode.Open, FileAccess.Read);

			try 
			{
				PackagePart part = null;
				Uri uri = null;

				foreach (PackageRelationship rel in pkg.GetRelationshipsByType("Flows")) 
				{
					// Resolving against "/" turns each relationship target into an absolute part
					// URI, so the split below sees a leading empty segment.
					uri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), rel.TargetUri);
					part = pkg.GetPart(uri);

					MemoryStream ms = new MemoryStream();
					IRevisionedDesignableObject revisionedDesignableObject = null;

					CopyStream(part.GetStream(), ms);

					// Example: "/Flows/My%20Flow-v3.xml" splits into "", "Flows" and
					// "My%20Flow-v3.xml", so segment 1 is the folder name.
					String[] partsUri = uri.OriginalString.Split('/');
					
					// Note: Future support - deal with paths 'Flow/subfolder/file'.
					if (partsUri.Length <= 1)
					{
						TraceTopics.Workspace.error("There's an error with the paa file format.");
						return false;
					}

					// Only the first folder is read; anything deeper in the path is ignored.
					String fileCategory = partsUri[1];

					// Remove the trailing 's', FlowModules need an alt workaround. 
					fileCategory = fileCategory.Substring(0, fileCategory.Length - 1);

					try 
					{
						FlowItemCategory category = (FlowItemCategory) Enum.Parse(typeof(FlowItemCategory), fileCategory, true);
						revisionedDesignableObject = (_PAS.Workspace as Workspace).LoadRevisionedObjectFromMemoryStream(category, ms);
						// A part that fails to deserialize aborts the whole package with false,
						// and objects already collected stay in the caller's collection.
						if (revisionedDesignableObject == null) 
						{
							TraceTopics.Workspace.error("Unable to deserialize export!");
						
							// Odd that you would want to stop here as this will
							// stop parsing different kind of files?
							return false;
						}

						extractedObjects.Add(revisionedDesignableObject);
					}
					catch (Exception x) 
					{
						TraceTopics.Workspace.exception(x);

						// Odd that you would want to stop here as this will
						// stop parsing different kind of files? Or is it not
						// desireable to have a multipart paa?
						return false;
					}

				}
			}
			finally 
			{
				if (pkg != null) pkg.Close();
			}
			return true;
		}

		/// <summary>
		/// Copy from source to target stream.
		/// </summary>
		private static void CopyStream(Stream source, Stream target) 
		{
			// Copies in 4 KB chunks until Read returns 0, starting from the source's current
			// position and leaving both streams open.
			const int bufsize = 1024 * 4;

			byte[] buf = new byte[bufsize];

			int bytesread = 0;

			// read the source file into a byte array
			while ((bytesread = source.Read(buf, 0, bufsize)) > 0)
			{
				target.Write(buf, 0, bytesread);
			}
		}

		/// <summary>
		/// Removes illegal file name characters from a filename.
		/// </summary>
		/// <param name="filename">Original file name</param>
		private static string RemoveInvalidFilenameCharacters(string filename)
		{
			// A null or empty name is returned unchanged.
			if (!string.IsNullOrEmpty(filename)) 
			{
				char[] invalidChars = Path.GetInvalidFileNameChars();

				// Each character that the platform forbids in file names is removed, not replaced;
				// for example "a:b/c" becomes "abc" on Windows.
				foreach (char invalidChar in invalidChars) 
				{
					// Some not so pretty c# syntax to remove a char from a string in .net.  Get over it.
					filename = filename.Replace(invalidChar.ToString(CultureInfo.InvariantCulture), string.Empty);
				}
			}

			return filename;
		}

		#endregion
	}
}
