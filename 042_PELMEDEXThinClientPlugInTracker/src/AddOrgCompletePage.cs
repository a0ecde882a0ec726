/*
 * Last page of the add-organization wizard: when it becomes active it submits the organization
 * asynchronously, then on a worker thread adds the wizard's addresses, interaction addresses and
 * attributes under the returned id, and finally offers Finish, Add Another and Add Locations. Work
 * moves across threads: the service callback and the worker post every control and wizard change
 * back to the UI thread through BeginInvoke or through helpers that re-post themselves when
 * InvokeRequired. The _AddingOrg flag keeps a reactivation of the page from submitting the same
 * organization twice, and Add Another clears it so the wizard can start over.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	public partial class AddOrgCompletePage : ExternalWizardPage
	{
		/// <summary>
		/// Identifier under which the wizard finds this page; it is assigned to WizardPageID in the
		/// constructor.
		/// </summary>
		public static readonly string PageId = "CompletePage";
		#region SetWizardOrganizationAddedDelegate Declaration
		/// <summary>
		/// Typed delegate that lets SetWizardOrganizationAdded re-post itself with its bool
		/// argument through BeginInvoke.
		/// </summary>
		private delegate void SetWizardOrganizationAddedDelegate(bool b);
		#endregion
		#region AddOrganizationInformationDelegate declaration
		/// <summary>
		/// Delegate whose BeginInvoke runs AddOrganizationInformation on a worker thread; the same
		/// instance is passed as async state so the callback can call EndInvoke on it.
		/// </summary>
		private delegate void AddOrganizationInformationDelegate(string organizationId);
		#endregion
		#region UpdateTextDelegate declaration
		/// <summary>
		/// Shared by the text setters and by SetWizardOrganizationId, since each takes a single
		/// string to forward when re-posting to the UI thread.
		/// </summary>
		private delegate void UpdateTextDelegate(string text);
		#endregion
		private AddOrganizationWizardForm _Wizard;
		/// <summary>
		/// True once a submit has started, so SetActive skips AddTheOrg; set in AddTheOrg before
		/// the async call and again in the final UI step, and cleared only by the Add Another
		/// button.
		/// </summary>
		private bool _AddingOrg;
		/// <summary>
		/// Read in the Load handler rather than the constructor, so the two-argument constructor
		/// can still override it after chaining to the first.
		/// </summary>
		private bool _ShowAddAnotherOrgButton = true;

		public AddOrgCompletePage(AddOrganizationWizardForm wizard)
		{
			TraceTopics.TrackerWizards.status("Initializing the AddOrgCompletePage page.");
			InitializeComponent();
			_Wizard = wizard;
			_LoaderPictureBox.Image = Resources.AddEntity_Loader;
			WizardPageID = PageId;
			// SetActive drives the add, so the organization is submitted when the page is shown,
			// not when it is built.
			SetActive += new CancelEventHandler(AddOrgCompletePage_SetActive);
			WizardFinish += new CancelEventHandler(AddOrganizationCompletePage_WizardFinish);
			_MessageLabel.Text = Resources.OrganizationAdded;
		}

		public AddOrgCompletePage(AddOrganizationWizardForm wizard, bool showAddAnotherOrgButton)
			: this(wizard)
		{
			// Runs after the chained constructor has wired all handlers; the Load handler applies
			// this value to the button later.
			_ShowAddAnotherOrgButton = showAddAnotherOrgButton;
		}

		void AddOrganizationCompletePage_WizardFinish(object sender, CancelEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope("AddOrganizationCompletePage_WizardFinish"))
			{
				TraceTopics.TrackerWizards.status("The user clicked the \"Finish\" button.  Closing the AddOrganization wizard.");
				// Setting OK before Close tells the caller that the wizard ended through Finish
				// rather than Cancel.
				_Wizard.DialogResult = System.Windows.Forms.DialogResult.OK;
				_Wizard.Close();
			}
		}

		void AddOrgCompletePage_SetActive(object sender, CancelEventArgs e)
		{
			using(TraceTopics.TrackerWizards.scope("AddOrgCompletePage_SetActive"))
			{
				try
				{
					// Guards against a second submit when the wizard returns to this page after an
					// add has already started or finished.
					if (!_AddingOrg)
					{
						// Only Cancel is offered while the add runs; Finish is enabled by the last
						// UI step of AddOrganizationInformation.
						SetWizardButtons(WizardButtons.Cancel);
						_Welcomelabel.Visible = true;
						_LoaderPictureBox.Visible = true;
						_StatusLabel.Text = Resources.AddingOrganization;
						_StatusLabel.Visible = true;
						HideMessageLabel();
						// Returns once the request is sent; results arrive later in
						// AddOrganizationCompleted.
						AddTheOrg();
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"Closing AddOrganization wizard because an exception was caught while activating the AddOrgCompletePage page.");
					LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Any failure while activating abandons the whole wizard with a Cancel result
					// instead of leaving a half-shown page.
					_Wizard.DialogResult = DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}

		private void AddOrgCompletePage_Load(object sender, EventArgs e)
		{
			using(TraceTopics.TrackerWizards.scope("AddOrgCompletePage_Load"))
			{
				try
				{
					// Callers that use the two-argument constructor can hide the restart option.
					_AddAnotherButton.Visible = _ShowAddAnotherOrgButton;
					UpdateWelcomeLabelText(Resources.OrganizationAddInProgress);
				}
				catch(Exception ex)
				{
					// Load failures are only logged; the wizard stays open.
					TraceTopics.TrackerWizards.exception(ex,"An exception was caught during AddOrgCompletePage_Load.  NOT closing the AddOrg wizard.");
				}
			}
		}

		private void _AddAnotherButton_Click(object sender, EventArgs e)
		{
			using(TraceTopics.TrackerWizards.scope("_AddAnotherButton_Click"))
			{
				try
				{
					// Points navigation back to the general page so GotoNextPage restarts the
					// wizard from the beginning.
					WizardNextPageID = AddOrgGeneralPage.PageId;
					_MessageLabel.Visible = false;
					// Clearing the flag lets SetActive submit the next organization when the user
					// comes back to this page.
					_AddingOrg = false;
					_Welcomelabel.Text = Resources.OrganizationAddInProgress;
					// Reset runs before navigation so the pages revisited start from a cleared
					// wizard.
					_Wizard.Reset();
					_Wizard.GotoNextPage();
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"Closing AddOrganization wizard because an exception was caught while attempting to reset the AddOrg wizard and restart it from the first page.");
					LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_Wizard.DialogResult = DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}

		private void _AddLocationsButton_Click(object sender, EventArgs e)
		{
			using(TraceTopics.TrackerWizards.scope("_AddLocationsButton_Click"))
			{
				try
				{
					// The locations wizard receives the organization object held by this wizard;
					// its OrganizationId was filled by SetWizardOrganizationId after the add
					// succeeded.
					AddLocationWizardForm addLocationWizard = new AddLocationWizardForm(_Wizard.Organization);
					addLocationWizard.StartPosition = FormStartPosition.Manual;
					addLocationWizard.TopMost = false;
					// Offsets the child window 100 pixels right and down from the parent, e.g. a
					// parent at (200,150) places it at (300,250); StartPosition Manual makes this
					// Location take effect.
					Point formPoint = new Point(ParentForm.Location.X + 100,ParentForm.Location.Y + 100);
					addLocationWizard.Location = formPoint;
					// Modal, so this page waits until the locations wizard closes.
					addLocationWizard.ShowDialog();
				}
				catch(Exception ex)
				{
					// A failure here closes the organization wizard too, with a Cancel result,
					// even though the organization may already exist.
					TraceTopics.TrackerWizards.exception(ex,"Closing AddOrganization wizard because an exception was caught while while attempting to start the AddLocations wizard from the AddOrgCompletePage page.");
					LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_Wizard.DialogResult = DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}

		private void AddTheOrg()
		{
			using(TraceTopics.TrackerWizards.scope("AddTheOrg"))
			{
				try
				{
					TraceTopics.TrackerWizards.status("Changing cursor to wait cursor.");
					// The wait cursor stays until SetWizardCursorToDefault is called from the
					// error paths, the null-id path or the information callback.
					_Wizard.Cursor = Cursors.WaitCursor;
					TraceTopics.TrackerWizards.status("Attempting to add organization using TrackerUser.AddOrganizationAsync.");
					// Set before the call, so a page reactivated while the request is pending does
					// not submit again; the catch blocks below leave it set.
					_AddingOrg = true;
					// Passes null as user state; AddOrganizationCompleted needs only the id or
					// error carried in its event args.
					TrackerPlugIn.TrackerUser.AddOrganizationAsync(((AddOrganizationWizardForm) GetWizard()).Organization,AddOrganizationCompleted,null);
				}
				catch(IceLib.IceLibException ex)
				{
					// Runs when starting the request throws; the page stays open with the error
					// text, loader hidden and Add Locations disabled, and OrganizationAdded is
					// marked false.
					_Wizard.Cursor = Cursors.Default;
					_MessageLabel.Text = Resources.ErrorCouldNotAddOrganization;
					_LoaderPictureBox.Visible = false;
					_Wizard.OrganizationAdded = false;
					_AddLocationsButton.Enabled = false;
					TraceTopics.TrackerWizards.exception(ex,"Caught an IceLibException while trying to add the organization from the AddOrgCompletePage page.");
					LocalizedMessageBox.Show(Resources.ErrorAddingOrganization, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				catch(Exception ex)
				{
					_Wizard.Cursor = Cursors.Default;
					_MessageLabel.Text = Resources.ErrorCouldNotAddOrganization;
					_LoaderPictureBox.Visible = false;
					_Wizard.OrganizationAdded = false;
					_AddLocationsButton.Enabled = false;
					TraceTopics.TrackerWizards.exception(ex,"Caught an Exception while trying to add the organization from the AddOrgCompletePage page.");
					LocalizedMessageBox.Show(Resources.ErrorAddingOrganization, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// Completion callback for AddOrganizationAsync; UI work is marshalled through BeginInvoke
		/// and the thread-aware helpers, so it does not assume it runs on the UI thread. Three
		/// outcomes: error, id returned, or no error and no id.
		/// </summary>
		private void AddOrganizationCompleted (object sender, NewIdCompletedEventArgs<string> e)
		{
			using(TraceTopics.TrackerWizards.scope("AddOrganizationCompleted"))
			{
				// Failure: the error text replaces the welcome label, Add Locations is disabled
				// and the wizard records that nothing was added.
				if (e.Error != null)
				{
					SetWizardCursorToDefault();

					BeginInvoke((MethodInvoker)delegate
					{
						UpdateMessageLabelText(Resources.ErrorCouldNotAddOrganization);
					});

					ShowMessageLabel();
					HideWelcomeLabel();
					DisableAddLocationsButton();

					BeginInvoke((MethodInvoker)delegate
					{
						_LoaderPictureBox.Visible = false;
					});

					SetWizardOrganizationAdded(false);
					TraceTopics.TrackerWizards.exception(e.Error);
					LocalizedMessageBox.Show(Resources.ErrorAddingOrganization, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else if (e.Id != null)
				{
					// Success: Add Locations is enabled at once, before the extra details are
					// saved, because the organization itself already exists.
					TraceTopics.TrackerWizards.status("The add organization operation completed successfully.  The new Org Id is: {}",e.Id);
					//Enable the add locations button.
					EnableAddLocationsButton();

					//Add the addresses, etc. in a background thread.
					TraceTopics.TrackerWizards.status("Invoking a thread to add the addresses, interaction addresses and attributes for new org with Id= {}",e.Id);
					// The delegate is also passed as async state so
					// AddOrganizationInformationCallback can retrieve it and call EndInvoke.
					AddOrganizationInformationDelegate del = AddOrganizationInformation;
					del.BeginInvoke(e.Id,AddOrganizationInformationCallback,del);
				}
				else
				{
					// No error but no id: treated as a failed add, so OrganizationAdded is false
					// and Add Locations disabled.
					BeginInvoke((MethodInvoker)delegate
					{
						_LoaderPictureBox.Visible = false;	
					});
					SetWizardCursorToDefault();
					TraceTopics.TrackerWizards.error("The organization was added, but its organization id was null.  This is a severe error and should never occur.  If it does, check the SM and TranServer logs.");
					BeginInvoke((MethodInvoker)delegate
					{
						UpdateMessageLabelText(Resources.ErrorAddingOrganization);
					});
					SetWizardOrganizationAdded(false);
					DisableAddLocationsButton();
				}
			}
		}

		/// <summary>
		/// Runs on a worker thread. The organization is reported added before any details are
		/// saved; addresses, interaction addresses and attributes are then saved in three separate
		/// try blocks, so a failure in one stage ends that stage's loop but the later stages still
		/// run. It ends by posting the Finish state to the UI thread.
		/// </summary>
		private void AddOrganizationInformation(String organizationId)
		{
			using(TraceTopics.TrackerWizards.scope("AddOrganizationInformation"))
			{
				try
				{
					// Stores the new id on the wizard's organization via the UI thread; this is
					// what the Add Locations wizard later receives.
					SetWizardOrganizationId(organizationId);
					BeginInvoke((MethodInvoker)delegate
					{
						UpdateMessageLabelText(Resources.OrganizationAdded);
					});
					// Marked true here, before any details are saved, so later detail failures
					// still leave the organization counted as added.
					SetWizardOrganizationAdded(true);
					//Update the status label
					BeginInvoke((MethodInvoker)delegate
					{
						_StatusLabel.Text = Resources.AddingAddresses;
					});

					//Add the addresses.  No matter what the result of these operations, we are going to say the Org was added sucessfully.
					TraceTopics.TrackerWizards.status("Adding the addresses for oganization with Id: {}",organizationId);
					foreach (OrganizationAddress orgAddress in _Wizard.Addresses)
					{
						// Each address is linked to the new organization and its text fields
						// trimmed before saving; a null field makes Trim throw, which the general
						// catch below reports and which skips the remaining addresses.
						orgAddress.OrganizationId = organizationId;
						orgAddress.StreetAddress = orgAddress.StreetAddress.Trim();
						orgAddress.City = orgAddress.City.Trim();
						orgAddress.State = orgAddress.State.Trim();
						orgAddress.Zip = orgAddress.Zip.Trim();
						orgAddress.Country = orgAddress.Country.Trim();
						TrackerPlugIn.TrackerUser.AddOrganizationAddress(orgAddress);
					}
				}
				catch(IceLib.IceLibException ex)
				{
					// Restores the cursor but keeps going, so interaction addresses and attributes
					// are still attempted after an address failure.
					SetWizardCursorToDefault();
					TraceTopics.TrackerWizards.exception(ex,"An error occurred while adding addresses for Organization {} with id {}",_Wizard.Organization.Name,organizationId);
					LocalizedMessageBox.Show(Resources.ErrorAddingOrganizationAddress, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				catch(Exception ex)
				{
					SetWizardCursorToDefault();
					TraceTopics.TrackerWizards.exception(ex,"An error occurred while adding addresses for Organization {} with id {}",_Wizard.Organization.Name,organizationId);
					LocalizedMessageBox.Show(Resources.ErrorAddingOrganizationAddress,Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				//Update the label that lists what the plugin is doing.
				BeginInvoke((MethodInvoker)delegate
				{
					_StatusLabel.Text = Resources.AddingInteractionAddressses;
				});

				//Add the interaction addresses
				TraceTopics.TrackerWizards.status("Adding the interaction addresses for oganization with Id: {}",organizationId);
				try 
				{
					foreach (OrganizationInteractionAddress orgIntAddress in _Wizard.InteractionAddresses)
					{
						orgIntAddress.OrganizationId = organizationId;
						// Value is trimmed before saving; as with addresses, one failure ends this
						// loop but not the attribute stage.
						orgIntAddress.Value = orgIntAddress.Value.Trim();
						TrackerPlugIn.TrackerUser.AddOrganizationInteractionAddress(orgIntAddress);
					}
				}
				catch (IceLib.IceLibException ex)
				{
					SetWizardCursorToDefault();
					TraceTopics.TrackerWizards.exception(ex,"An error occurred while adding interaction addresses for Organization {} with id {}",_Wizard.Organization.Name,organizationId);
					LocalizedMessageBox.Show(Resources.ErrorAddingOrganizationInteractionAddress,Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				catch (Exception ex)
				{
					SetWizardCursorToDefault();
					TraceTopics.TrackerWizards.exception(ex,"An error occurred while adding interaction addresses for Organization {} with id {}",_Wizard.Organization.Name,organizationId);
					LocalizedMessageBox.Show(Resources.ErrorAddingOrganizationInteractionAddress,Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				//Update the label that lists what the plugin is doing.
				BeginInvoke((MethodInvoker)delegate
				{
					_StatusLabel.Text = Resources.AddingAttributes;
				});

				//Add the attributes
				TraceTopics.TrackerWizards.status("Adding the attributes for oganization with Id: {}",organizationId);
				try 
				{
					foreach (TrackerAttribute attribute in _Wizard.Attributes)
					{
						// Attributes are keyed by TrackerEntityId, so the new organization id is
						// written there before each add-or-update call.
						attribute.TrackerEntityId = organizationId;
						TrackerPlugIn.TrackerUser.AddUpdateOrganizationTrackerAttribute(attribute);
					}
				}
				catch (IceLib.IceLibException ex)
				{
					SetWizardCursorToDefault();
					TraceTopics.TrackerWizards.exception(ex,"An error occurred while adding attributes for Organization {} with id {}",_Wizard.Organization.Name,organizationId);
					LocalizedMessageBox.Show(Resources.ErrorAddingOrganizationAttribute,Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				catch (Exception ex)
				{
					SetWizardCursorToDefault();
					TraceTopics.TrackerWizards.exception(ex,"An error occurred while adding attributes for Organization {} with id {}",_Wizard.Organization.Name,organizationId);
					LocalizedMessageBox.Show(Resources.ErrorAddingOrganizationAttribute,Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				// Final state, applied on the UI thread: status and loader hidden, only Finish
				// offered, and the flag set so returning to the page does not add again.
				BeginInvoke((MethodInvoker)delegate
				{
					_StatusLabel.Visible = false;
					SetWizardButtons(WizardButtons.Finish);
					_LoaderPictureBox.Visible = false;
					_AddingOrg = true;
				});
				BeginInvoke((MethodInvoker)delegate
				{
					UpdateWelcomeLabelText(Resources.AddOrganizationComplete);
				});
				// Called from the worker thread, so ShowMessageLabel re-posts itself to the UI
				// thread.
				ShowMessageLabel();
			}
		}
						
		/// <summary>
		/// Runs on the worker thread after AddOrganizationInformation returns; it restores the
		/// cursor and calls EndInvoke to collect the delegate's outcome.
		/// </summary>
		private void AddOrganizationInformationCallback(IAsyncResult ar)
		{
			AddOrganizationInformationDelegate del = ar.AsyncState as AddOrganizationInformationDelegate;
			try
			{
				SetWizardCursorToDefault();
				// EndInvoke rethrows any exception that escaped AddOrganizationInformation; only
				// IceLibException is handled here.
				del.EndInvoke(ar);
			}
			catch (IceLib.IceLibException ex)
			{
				TraceTopics.TrackerWizards.exception(ex,"An error occurred in AddOrganizationInformationCallback while calling EndInvoke.");
				LocalizedMessageBox.Show(Resources.ErrorAddingOrganizationAdditionalInfo,Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Safe to call from any thread: off the UI thread it re-posts itself through BeginInvoke
		/// and returns before the text changes. Errors are logged and swallowed, so callers never
		/// see them.
		/// </summary>
		private void UpdateWelcomeLabelText(string text)
		{
			using(TraceTopics.TrackerWizards.scope("UpdateWelcomeLabelText"))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking UpdateWelcomeLabelText on the UI thread.");
						// BeginInvoke does not wait, so the label is updated later on the UI
						// thread, after earlier posted calls.
						BeginInvoke(new UpdateTextDelegate(UpdateWelcomeLabelText), new object[]{text});
					}
					else
					{
						_Welcomelabel.Text = text;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in UpdateWelcomeLabelText.  The welcome label text may not be correct.");
				}
			}
		}

		/// <summary>
		/// Same re-post pattern as UpdateWelcomeLabelText, applied to the message label.
		/// </summary>
		private void UpdateMessageLabelText(string text)
		{
			using(TraceTopics.TrackerWizards.scope("UpdateMessageLabelText"))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking UpdateMessageLabelText on the UI thread.");
						BeginInvoke(new UpdateTextDelegate(UpdateMessageLabelText), new object[]{text});
					}
					else
					{
						_MessageLabel.Text = text;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in UpdateMessageLabelText.  The message label text may not be correct.");
				}
			}
		}

		/// <summary>
		/// Off the UI thread this queues itself through BeginInvoke; on the UI thread it shows the
		/// label at once.
		/// </summary>
		private void ShowMessageLabel()
		{
			using(TraceTopics.TrackerWizards.scope("ShowMessageLabel"))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking ShowMessageLabel on the UI thread.");
						BeginInvoke(new MethodInvoker(ShowMessageLabel));
					}
					else
					{
						_MessageLabel.Visible = true;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in ShowMessageLabel.");
				}
			}
		}

		/// <summary>
		/// Used by SetActive on the UI thread; the re-post branch covers calls from other threads.
		/// </summary>
		private void HideMessageLabel()
		{
			using(TraceTopics.TrackerWizards.scope("HideMessageLabel."))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking HideMessageLabel on the UI thread.");
						BeginInvoke(new MethodInvoker(HideMessageLabel));
					}
					else
					{
						_MessageLabel.Visible = false;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in HideMessageLabel.");
				}
			}
		}

		/// <summary>
		/// Called from the async completion path when the add fails, so the error message takes the
		/// welcome label's place.
		/// </summary>
		private void HideWelcomeLabel()
		{
			using(TraceTopics.TrackerWizards.scope("HideWelcomeLabel."))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking HideWelcomeLabel on the UI thread.");
						BeginInvoke(new MethodInvoker(HideWelcomeLabel));
					}
					else
					{
						_Welcomelabel.Visible = false;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in HideWelcomeLabel.");
				}
			}
		}

		/// <summary>
		/// Reached from the completion callback; the button is enabled only once an id has been
		/// returned.
		/// </summary>
		private void EnableAddLocationsButton()
		{
			using(TraceTopics.TrackerWizards.scope("EnableAddLocationsButton."))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking EnableAddLocationsButton on the UI thread.");
						BeginInvoke(new MethodInvoker(EnableAddLocationsButton));
					}
					else
					{
						_AddLocationsButton.Enabled = true;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in EnableAddLocationsButton.");
				}
			}
		}

		/// <summary>
		/// Disables Add Locations when no organization id is available, so the locations wizard is
		/// not opened without one.
		/// </summary>
		private void DisableAddLocationsButton()
		{
			using(TraceTopics.TrackerWizards.scope("DisableAddLocationsButton."))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking DisableAddLocationsButton on the UI thread.");
						BeginInvoke(new MethodInvoker(DisableAddLocationsButton));
					}
					else
					{
						_AddLocationsButton.Enabled = false;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in DisableAddLocationsButton.");
				}
			}
		}

		/// <summary>
		/// Restores the cursor set by AddTheOrg; called from several threads and error paths, so it
		/// re-posts when needed.
		/// </summary>
		private void SetWizardCursorToDefault()
		{
			using(TraceTopics.TrackerWizards.scope("SetWizardCursorToDefault."))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking SetWizardCursorToDefault on the UI thread.");
						BeginInvoke(new MethodInvoker(SetWizardCursorToDefault));
					}
					else
					{
						_Wizard.Cursor = Cursors.Default;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in SetWizardCursorToDefault.");
				}
			}
		}

		/// <summary>
		/// OrganizationAdded is a wizard property, so it is written on the UI thread like the
		/// controls.
		/// </summary>
		private void SetWizardOrganizationAdded(bool b)
		{
			using(TraceTopics.TrackerWizards.scope("SetWizardOrganizationAdded"))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking SetWizardOrganizationAdded on the UI thread.");
						// The typed delegate carries the bool through BeginInvoke's argument
						// array.
						BeginInvoke(new SetWizardOrganizationAddedDelegate(SetWizardOrganizationAdded), new object[]{b});
					}
					else
					{
						_Wizard.OrganizationAdded = b;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in SetWizardOrganizationAdded.");
				}
			}
		}

		/// <summary>
		/// Reuses UpdateTextDelegate because its single-string signature matches; the id is written
		/// to the wizard's organization on the UI thread.
		/// </summary>
		private void SetWizardOrganizationId(string organizationId)
		{
			using(TraceTopics.TrackerWizards.scope("SetWizardOrganizationId"))
			{
				try
				{
					if (InvokeRequired)
					{
						TraceTopics.TrackerWizards.status("Invoke is required.  Invoking SetWizardOrganizationId on the UI thread.");
						BeginInvoke(new UpdateTextDelegate(SetWizardOrganizationId),new object[]{organizationId});
					}
					else
					{
						_Wizard.Organization.OrganizationId = organizationId;
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex,"An error occurred in SetWizardOrganizationId.");
				}
			}
		}
	}
}
