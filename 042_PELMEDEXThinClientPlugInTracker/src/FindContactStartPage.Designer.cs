using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using PELMEDEX.ComponentModel;
using System;
using System.Text;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.IceLib;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	public class FindContactStartPage : InternalWizardPage
	{
		public static readonly string PageId = "StartPage";

		bool _IsPageExpanded;
		FindContactWizardForm _Wizard;
		SearchIndividualsFilter _SearchFilter;
		Collection<TextBox> _TextBoxes;

		//Designer variables
		private IContainer components;
		private Label _NameLabel;
		private TextBox _FirstNameTextBox;
		private Label _labelCity;
		private Label _labelStateProvince;
		private Label _labelZip;
		private Label _labelCountry;
		private TextBox _StateTextBox;
		private TextBox _CityTextBox;
		private TextBox _CountryTextBox;
		private TextBox _ZipTextBox;
		private Label _labelAddressStreet;
		private TextBox _StreetAddressTextBox;
		private TextBox _InteractionAddressTextBox;
		private Label label10;
		private GroupBox _InteractionAddressGroupBox;
		private GroupBox _AddressGroupBox;
		private TextBox _ApplicationIdTextBox;
		private Label _TypeLabel;
		private ComboBox _IndividualTypeComboBox;
		private Label label9;
		private GroupBox groupBox1;
		private Label label7;
		private ComboBox _AttributeNameComboBox;
		private Label label8;
		private ComboBox _AttributeValueComboBox;
		private GroupBox _GeneralGroupBox;
		private Label label6;
		private ComboBox _ActiveComboBox;
		private TextBox _AttributeValueTextBox;
		private Label label11;
		private Label label14;
		private Label label13;
		private Label label12;
		private TextBox _LastNameTextBox;
		private TextBox _MiddleNameTextBox;
		private GroupBox _OrganizationgroupBox;
		private Label label18;
		private Label label17;
		private ComboBox _PrivateComboBox;
		private Label label15;
		private Label label16;
		private TextBox _DepartmentTextBox;
		private TextBox _LocationTextBox;
		private TextBox _OrganizationNameTextBox;
		private TextBox _OwnerTextBox;
		private TextBox _ICUserNameTextBox;
		private ToolStrip _BottomToolStrip;
		private ToolStripButton _ExpandToolStripButton;
		private ToolTip _ToolTip;
		private PELMEDEX.Windows.Forms.NumericTextBox _SiteIdTextBox;
		private Label label19;
		private Label label20;

		public FindContactStartPage(FindContactWizardForm wizard)
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				TraceTopics.TrackerWizards.status("Initializing UI components on FindContactStartPage");

				//Init Controls
				InitializeComponent();
				//===============================
				//Init elements of the WizardPage
				//===============================
				InitializeAddressLocations();
				_Wizard = wizard;
				//Set the page ids
				WizardPageID = PageId;
				WizardBackPageID = PageId;
				WizardNextPageID = FindContactResultsPage.PageId;
				_SearchFilter = new SearchIndividualsFilter();

				//=====================
				//Adding event handlers
				//=====================

				SetActive += new System.ComponentModel.CancelEventHandler(FindContactStartPage_SetActive);
				
				// Remove the border around the bottom toolstrip
				_BottomToolStrip.Renderer = new BorderlessRenderer();

				_TextBoxes = new Collection<TextBox>();
				InitTextBoxCollection();
				LoadComboBoxes();
			}
		}

		public SearchIndividualsFilter SearchFilter
		{
			get
			{
				return _SearchFilter;
			}
		}

		public string IndividualLastName
		{
			get
			{
				return _LastNameTextBox.Text;
			}
			set
			{
				_LastNameTextBox.Text = value;
			}
		}
		
		void FindContactStartPage_SetActive(object sender, CancelEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				try 
				{
					if(IsValidDataInControls())
					{
						SetWizardButtons(WizardButtons.Next);
					}
					else
					{
						SetWizardButtons(WizardButtons.None);
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex);
					PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("ERROR_COULD_NOT_INITIALIZE_FIND_CONTACT_WIZ"), 
											 Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"),
											 MessageBoxButtons.OK,
											 MessageBoxIcon.Warning);
					_Wizard.DialogResult = DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}

		void _Control_TextChanged(object sender, EventArgs e)
		{
			UpdateSearchFilter();
			UpdateButtons();
		}

		void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				//-----comboboxes that are common across search methods-----
				if (sender == _IndividualTypeComboBox)
				{
					IndividualType type = _IndividualTypeComboBox.SelectedItem as IndividualType;
					if (type != null)
					{
						if (type.Id == null)
						{
							_SearchFilter.IndividualTypeId = null;
							_IndividualTypeComboBox.Items.RemoveAt(0);
						}
						else
						{
							_SearchFilter.IndividualTypeId = type.Id;
							IndividualType tester = _IndividualTypeComboBox.Items[0] as IndividualType;
							if (tester != null)
							{
								if (tester.Id != null)
								{
									IndividualType cancelSelection = new IndividualType();
									cancelSelection.Id = null;
									cancelSelection.Name = Localization.LoadString("CANCEL_SELECTION");
									_IndividualTypeComboBox.Items.Insert(0, cancelSelection);
								}
							}
						}
					}
				}
				else if (sender == _AttributeNameComboBox)
				{
					TrackerAttributeType type = _AttributeNameComboBox.SelectedItem as TrackerAttributeType;
					if (type != null)
					{
						if (type.Id == null)
						{
							_SearchFilter.TrackerAttributeName = null;
							_AttributeNameComboBox.Items.RemoveAt(0);
							_AttributeValueComboBox.Items.Clear();
							_AttributeValueComboBox.Visible = false;
							_AttributeValueTextBox.Text = string.Empty;
							_AttributeValueTextBox.Visible = true;
							_AttributeValueTextBox.Enabled = false;
						}
						else
						{
							_SearchFilter.TrackerAttributeName = _AttributeNameComboBox.Text;

							if (type.LegalValues != null && type.LegalValues.Count > 0)
							{
								_AttributeValueComboBox.Items.Clear();
								foreach (string value in type.LegalValues)
								{
									_AttributeValueComboBox.Items.Add(value);
								}
								if (_AttributeValueComboBox.Items.Count > 0)
								{
									_AttributeValueComboBox.SelectedIndex = 0;
								}
								_AttributeValueComboBox.Visible = true;
								_AttributeValueTextBox.Text = string.Empty;
								_AttributeValueTextBox.Visible = false;
							}
							else
							{
								_AttributeValueTextBox.Enabled = true;
								_AttributeValueTextBox.Visible = true;
								_AttributeValueTextBox.Text = string.Empty;
								_AttributeValueComboBox.Visible = false;
							}
							TrackerAttributeType tester = _AttributeNameComboBox.Items[0] as TrackerAttributeType;
							if (tester != null)
							{
								if (tester.Id != null)
								{
									TrackerAttributeType cancelSelection = new TrackerAttributeType();
									cancelSelection.Id = null;
									cancelSelection.Name = Localization.LoadString("CANCEL_SELECTION");
									_AttributeNameComboBox.Items.Insert(0, cancelSelection);
								}
							}
						}
					}
				}
				else if (sender == _ActiveComboBox)
				{
					//Left empty because I do not want to add an extra "<Cancel Selection>" to the list
					//nor do I want to select it as a default, so nothing is here to execute
				}

				UpdateSearchFilter();
				UpdateButtons();
			}
		}

		void _ExpandToolStripButton_Click(object sender, EventArgs e)
		{
			if (_IsPageExpanded)
			{
				_ExpandToolStripButton.Text = Localization.LoadString("BUTTON_COLLAPSED_TEXT");
				_ExpandToolStripButton.ToolTipText = Localization.LoadString("BUTTON_COLLAPSED_TOOLTIP");
				UpdateSize(false);
			}
			else
			{
				_ExpandToolStripButton.Text = Localization.LoadString("BUTTON_EXPANDED_TEXT");
				_ExpandToolStripButton.ToolTipText = Localization.LoadString("BUTTON_EXPANDED_TOOLTIP");
				UpdateSize(true);
			}
		}

		public void Clear()
		{
			foreach (TextBox textbox in _TextBoxes)
			{
				textbox.Text = string.Empty;
			}
			_SiteIdTextBox.Text = string.Empty;
			_IndividualTypeComboBox.SelectedIndex = -1;
			_SearchFilter.IndividualTypeId = null;
			_ActiveComboBox.SelectedIndex = 0;
			_AttributeValueComboBox.Items.Clear();
		}

		void UpdateButtons()
		{
			if (GetWizard() != null)
			{
				if (IsValidDataInControls())
				{
					SetWizardButtons(WizardButtons.Next);
				}
				else
				{
					SetWizardButtons(WizardButtons.None);
				}
			}
		}

		bool IsValidDataInControls()
		{
			
			using(TraceTopics.TrackerWizards.scope())
				{foreach(TextBox box in _TextBoxes)
				{
					if (box != null && !string.IsNullOrEmpty(box.Text.Trim()))
					{
						return true;
					}
				}
				if (_IndividualTypeComboBox.SelectedIndex >= 0)
				{
					return true;
				}
				if (!string.IsNullOrEmpty(_AttributeNameComboBox.Text.Trim()) && !string.IsNullOrEmpty(_AttributeValueComboBox.Text.Trim()))
				{
					return true;
				}
				if (_AttributeNameComboBox.SelectedItem as TrackerAttributeType != null)
				{
					return true;
				}
				return false;
			}
		}

		void UpdateSearchFilter()
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				try
				{
					_SearchFilter.FirstName = _FirstNameTextBox.Text;
					_SearchFilter.MiddleName = _MiddleNameTextBox.Text;
					_SearchFilter.LastName = _LastNameTextBox.Text;
					_SearchFilter.Address = _StreetAddressTextBox.Text;
					_SearchFilter.City = _CityTextBox.Text;
					_SearchFilter.StateOrProvince = _StateTextBox.Text;
					_SearchFilter.PostalCode = _ZipTextBox.Text;
					_SearchFilter.Country = _CountryTextBox.Text;
					_SearchFilter.OrganizationName = _OrganizationNameTextBox.Text;
					_SearchFilter.LocationName = _LocationTextBox.Text;
					_SearchFilter.Department = _DepartmentTextBox.Text;
					int siteIdTest;
					if (int.TryParse(_SiteIdTextBox.Text, out siteIdTest))
					{
						_SearchFilter.SiteId = siteIdTest;
					}
					else
					{
						_SearchFilter.SiteId = null;
					}
					_SearchFilter.OwnerId = _OwnerTextBox.Text;
					_SearchFilter.ICUser = _ICUserNameTextBox.Text;
					_SearchFilter.ApplicationId = _ApplicationIdTextBox.Text;
					_SearchFilter.InteractionAddress = _InteractionAddressTextBox.Text;

					if (!string.IsNullOrEmpty(_AttributeNameComboBox.Text.Trim()))
					{
						TrackerAttributeType type = _AttributeNameComboBox.SelectedItem as TrackerAttributeType;
						if (type != null)
						{
							_SearchFilter.TrackerAttributeName = _AttributeNameComboBox.Text;

							if (type.LegalValues != null && type.LegalValues.Count > 0)
							{
								_SearchFilter.TrackerAttributeValue = _AttributeValueComboBox.Text;
							}
							else
							{
								_SearchFilter.TrackerAttributeValue = _AttributeValueTextBox.Text;
							}
						}
						else
						{
								_SearchFilter.TrackerAttributeName = null;
								_SearchFilter.TrackerAttributeValue = null;
						}
					}
					if (_IndividualTypeComboBox.SelectedIndex >= 0)
					{
						IndividualType type = _IndividualTypeComboBox.SelectedItem as IndividualType;
						if (type != null)
						{
							_SearchFilter.IndividualTypeId = type.Id;
						}
					}
					if (_ActiveComboBox.SelectedIndex >= 0)
					{
						_SearchFilter.Active = (ActiveType)((ComboBoxItem)_ActiveComboBox.SelectedItem).Tag;
					}
					else
					{
						_SearchFilter.Active = ActiveType.Active;
					}
					if (_PrivateComboBox.SelectedIndex >= 0)
					{
						_SearchFilter.Private = (PrivateType)((ComboBoxItem)_PrivateComboBox.SelectedItem).Tag;
					}
					else
					{
						_SearchFilter.Private = PrivateType.Both;
					}
					TraceTopics.TrackerWizards.status("Updated search filter to:  {}", _SearchFilter);
				}
				catch (Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex);
				}
			}
		}

		void LoadComboBoxes()
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				LoadActiveTypes();
				LoadPrivateTypes();
				LoadIndividualTypes();
				LoadTrackerAttributeTypes();
			}
		}

		void LoadPrivateTypes()
		{
			try
			{
				ComboBoxItem PrivateBoth = new ComboBoxItem(Localization.LoadString("PRIVATE_TYPE_BOTH"), PrivateType.Both);
				ComboBoxItem PrivateTypePublic = new ComboBoxItem(Localization.LoadString("PRIVATE_TYPE_PUBLIC"), PrivateType.Public);
				ComboBoxItem PrivateTypePrivate = new ComboBoxItem(Localization.LoadString("PRIVATE_TYPE_PRIVATE"), PrivateType.Private);
				_PrivateComboBox.Items.Insert(0, PrivateBoth);
				_PrivateComboBox.Items.Insert(1, PrivateTypePublic);
				_PrivateComboBox.Items.Insert(2, PrivateTypePrivate);
				_PrivateComboBox.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.error("Could not load private types.  Defaulting to searching public contacts only");
				TraceTopics.TrackerWizards.exception(ex);
				_PrivateComboBox.Enabled = false;
				_SearchFilter.Private = PrivateType.Public;
			}
		}

		void LoadActiveTypes()
		{
			try
			{
				ComboBoxItem active = new ComboBoxItem(Localization.LoadString("ACTIVE_TYPE_ACTIVE"), ActiveType.Active);
				ComboBoxItem inactive = new ComboBoxItem(Localization.LoadString("ACTIVE_TYPE_INACTIVE"), ActiveType.Inactive);
				ComboBoxItem activeTypeBoth = new ComboBoxItem(Localization.LoadString("ACTIVE_TYPE_BOTH"), ActiveType.Both);
				_ActiveComboBox.Items.Insert(0, active);
				_ActiveComboBox.Items.Insert(1, inactive);
				_ActiveComboBox.Items.Insert(2, activeTypeBoth);
				_ActiveComboBox.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.error("Could not load active types.  Defaulting to searching active contacts only");
				TraceTopics.TrackerWizards.exception(ex);
				_ActiveComboBox.Enabled = false;
				_SearchFilter.Active = ActiveType.Active;
			}
		}

		void LoadIndividualTypes()
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				TraceTopics.TrackerWizards.status("Loading IndividualTypes into the IndividualType ComboBox.");
				try
				{
					foreach (IndividualType type in TrackerPlugIn.IndividualTypes)
					{
						_IndividualTypeComboBox.Items.Add(type);
						TraceTopics.TrackerWizards.status("Loaded IndividualType \"{}\".", type.Name);
					}
					_IndividualTypeComboBox.DisplayMember = "Name";
				}
				catch (IceLibException ex)
				{
					TraceTopics.TrackerWizards.exception(ex);
					TraceTopics.TrackerWizards.warning("Could not load IndividualTypes.  They will not be available for use as a search parameter");
					_IndividualTypeComboBox.Enabled = false;
				}
				catch (Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex);
					TraceTopics.TrackerWizards.warning("Could not load IndividualTypes.  They will not be available for use as a search parameter");
					_IndividualTypeComboBox.Enabled = false;
				}
			}
		}

		void LoadTrackerAttributeTypes()
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				try
				{
					TraceTopics.TrackerWizards.status("Loading TrackerAttributeTypes into the TrackerAttribute ComboBox.");
					foreach (TrackerAttributeType type in TrackerPlugIn.IndividualAttributeTypes)
					{
						_AttributeNameComboBox.Items.Add(type);
						TraceTopics.TrackerWizards.verbose("Loaded TrackerAttributeType \"{}\".", type.Name);
					}
					_AttributeNameComboBox.DisplayMember = "Name";
					if (_AttributeNameComboBox.Items.Count > 0)
					{
						_AttributeNameComboBox.Enabled = true;
					}
					else
					{
						_AttributeNameComboBox.Enabled = false;
					}
				}
				catch (IceLibException ex)
				{
					TraceTopics.TrackerWizards.exception(ex);
					TraceTopics.TrackerWizards.warning("Could not load TrackerAttributesTypes.  They will not be available for use as a search parameter");
					_AttributeNameComboBox.Enabled = false;
				}
				catch (Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex);
					TraceTopics.TrackerWizards.warning("Could not load TrackerAttributeTypes.  They will not be available for use as a search parameter");
					_AttributeNameComboBox.Enabled = false;
				}
			}
		}

		void InitTextBoxCollection()
		{
			_TextBoxes.Add(_FirstNameTextBox);
			_TextBoxes.Add(_MiddleNameTextBox);
			_TextBoxes.Add(_LastNameTextBox);
			_TextBoxes.Add(_StreetAddressTextBox);
			_TextBoxes.Add(_StateTextBox);
			_TextBoxes.Add(_CityTextBox);
			_TextBoxes.Add(_ZipTextBox);
			_TextBoxes.Add(_CountryTextBox);
			_TextBoxes.Add(_SiteIdTextBox);
			_TextBoxes.Add(_InteractionAddressTextBox);
			_TextBoxes.Add(_ApplicationIdTextBox);
			_TextBoxes.Add(_AttributeValueTextBox);
			_TextBoxes.Add(_OrganizationNameTextBox);
			_TextBoxes.Add(_LocationTextBox);
			_TextBoxes.Add(_DepartmentTextBox);
			_TextBoxes.Add(_OwnerTextBox);
			_TextBoxes.Add(_ICUserNameTextBox);
		}

		void UpdateSize(bool grow)
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				try
				{
					TraceTopics.TrackerWizards.status("Updating FindContactPage size.  Grow is {}", grow);
					if (grow)
					{
						//unhide area
						_IsPageExpanded = true;
						Height = TypeConverterHelper.Convert<int>(Localization.LoadString("EXPANDED_HEIGHT"));
					}
					else
					{
						//hide the new area
						_IsPageExpanded = false;
						Height = TypeConverterHelper.Convert<int>(Localization.LoadString("COLLAPSED_HEIGHT"));
					}
				}
				catch (Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex);
				}
			}
		}

		void InitializeAddressLocations()
		{
			try
			{
				_labelAddressStreet.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationLabelStreet);
				_labelStateProvince.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationLabelStateProvince);
				_labelCity.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationLabelCity);
				_labelZip.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationLabelZip);
				_labelCountry.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationLabelCountry);
				_StreetAddressTextBox.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationTextBoxStreet);
				_StateTextBox.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationTextBoxStateProvince);
				_CityTextBox.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationTextBoxCity);
				_ZipTextBox.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationTextBoxlZip);
				_CountryTextBox.Location = TypeConverterHelper.Convert<Point>(Resources.DoNotTranslate_FindContactStartPageLocationTextBoxCountry);
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}


		#region Designer stuff
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindContactStartPage));
			this._NameLabel = new System.Windows.Forms.Label();
			this._FirstNameTextBox = new System.Windows.Forms.TextBox();
			this._labelCity = new System.Windows.Forms.Label();
			this._labelStateProvince = new System.Windows.Forms.Label();
			this._labelZip = new System.Windows.Forms.Label();
			this._labelCountry = new System.Windows.Forms.Label();
			this._CountryTextBox = new System.Windows.Forms.TextBox();
			this._ZipTextBox = new System.Windows.Forms.TextBox();
			this._StateTextBox = new System.Windows.Forms.TextBox();
			this._CityTextBox = new System.Windows.Forms.TextBox();
			this._InteractionAddressGroupBox = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this._InteractionAddressTextBox = new System.Windows.Forms.TextBox();
			this._labelAddressStreet = new System.Windows.Forms.Label();
			this._StreetAddressTextBox = new System.Windows.Forms.TextBox();
			this._AddressGroupBox = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._AttributeValueTextBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this._AttributeNameComboBox = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this._AttributeValueComboBox = new System.Windows.Forms.ComboBox();
			this._ApplicationIdTextBox = new System.Windows.Forms.TextBox();
			this._TypeLabel = new System.Windows.Forms.Label();
			this._IndividualTypeComboBox = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this._GeneralGroupBox = new System.Windows.Forms.GroupBox();
			this.label20 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this._PrivateComboBox = new System.Windows.Forms.ComboBox();
			this.label15 = new System.Windows.Forms.Label();
			this._LastNameTextBox = new System.Windows.Forms.TextBox();
			this._MiddleNameTextBox = new System.Windows.Forms.TextBox();
			this._ActiveComboBox = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this._OrganizationgroupBox = new System.Windows.Forms.GroupBox();
			this._SiteIdTextBox = new PELMEDEX.Windows.Forms.NumericTextBox();
			this._OwnerTextBox = new System.Windows.Forms.TextBox();
			this._ICUserNameTextBox = new System.Windows.Forms.TextBox();
			this._DepartmentTextBox = new System.Windows.Forms.TextBox();
			this._LocationTextBox = new System.Windows.Forms.TextBox();
			this._OrganizationNameTextBox = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this._BottomToolStrip = new System.Windows.Forms.ToolStrip();
			this._ExpandToolStripButton = new System.Windows.Forms.ToolStripButton();
			this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this._InteractionAddressGroupBox.SuspendLayout();
			this._AddressGroupBox.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this._GeneralGroupBox.SuspendLayout();
			this._OrganizationgroupBox.SuspendLayout();
			this._BottomToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(((object)(this.Banner)), "Banner");
			this.Banner.TabStop = false;
			// 
			// _NameLabel
			// 
			resources.ApplyResources(this._NameLabel, "_NameLabel");
			this._NameLabel.Name = "_NameLabel";
			// 
			// _FirstNameTextBox
			// 
			resources.ApplyResources(this._FirstNameTextBox, "_FirstNameTextBox");
			this._FirstNameTextBox.Name = "_FirstNameTextBox";
			this._FirstNameTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _labelCity
			// 
			resources.ApplyResources(this._labelCity, "_labelCity");
			this._labelCity.Name = "_labelCity";
			// 
			// _labelStateProvince
			// 
			resources.ApplyResources(this._labelStateProvince, "_labelStateProvince");
			this._labelStateProvince.Name = "_labelStateProvince";
			// 
			// _labelZip
			// 
			resources.ApplyResources(this._labelZip, "_labelZip");
			this._labelZip.Name = "_labelZip";
			// 
			// _labelCountry
			// 
			resources.ApplyResources(this._labelCountry, "_labelCountry");
			this._labelCountry.Name = "_labelCountry";
			// 
			// _CountryTextBox
			// 
			resources.ApplyResources(this._CountryTextBox, "_CountryTextBox");
			this._CountryTextBox.Name = "_CountryTextBox";
			this._CountryTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _ZipTextBox
			// 
			resources.ApplyResources(this._ZipTextBox, "_ZipTextBox");
			this._ZipTextBox.Name = "_ZipTextBox";
			this._ZipTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _StateTextBox
			// 
			resources.ApplyResources(this._StateTextBox, "_StateTextBox");
			this._StateTextBox.Name = "_StateTextBox";
			this._StateTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _CityTextBox
			// 
			resources.ApplyResources(this._CityTextBox, "_CityTextBox");
			this._CityTextBox.Name = "_CityTextBox";
			this._CityTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _InteractionAddressGroupBox
			// 
			this._InteractionAddressGroupBox.Controls.Add(this.label11);
			this._InteractionAddressGroupBox.Controls.Add(this.label10);
			this._InteractionAddressGroupBox.Controls.Add(this._InteractionAddressTextBox);
			resources.ApplyResources(this._InteractionAddressGroupBox, "_InteractionAddressGroupBox");
			this._InteractionAddressGroupBox.Name = "_InteractionAddressGroupBox";
			this._InteractionAddressGroupBox.TabStop = false;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.BackColor = System.Drawing.SystemColors.Control;
			this.label11.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label11.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label11.Name = "label11";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// _InteractionAddressTextBox
			// 
			resources.ApplyResources(this._InteractionAddressTextBox, "_InteractionAddressTextBox");
			this._InteractionAddressTextBox.Name = "_InteractionAddressTextBox";
			this._InteractionAddressTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _labelAddressStreet
			// 
			resources.ApplyResources(this._labelAddressStreet, "_labelAddressStreet");
			this._labelAddressStreet.Name = "_labelAddressStreet";
			// 
			// _StreetAddressTextBox
			// 
			resources.ApplyResources(this._StreetAddressTextBox, "_StreetAddressTextBox");
			this._StreetAddressTextBox.Name = "_StreetAddressTextBox";
			this._StreetAddressTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _AddressGroupBox
			// 
			this._AddressGroupBox.Controls.Add(this._labelAddressStreet);
			this._AddressGroupBox.Controls.Add(this._labelCity);
			this._AddressGroupBox.Controls.Add(this._CountryTextBox);
			this._AddressGroupBox.Controls.Add(this._StateTextBox);
			this._AddressGroupBox.Controls.Add(this._labelStateProvince);
			this._AddressGroupBox.Controls.Add(this._StreetAddressTextBox);
			this._AddressGroupBox.Controls.Add(this._ZipTextBox);
			this._AddressGroupBox.Controls.Add(this._CityTextBox);
			this._AddressGroupBox.Controls.Add(this._labelZip);
			this._AddressGroupBox.Controls.Add(this._labelCountry);
			resources.ApplyResources(this._AddressGroupBox, "_AddressGroupBox");
			this._AddressGroupBox.Name = "_AddressGroupBox";
			this._AddressGroupBox.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._AttributeValueTextBox);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this._AttributeNameComboBox);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this._AttributeValueComboBox);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// _AttributeValueTextBox
			// 
			resources.ApplyResources(this._AttributeValueTextBox, "_AttributeValueTextBox");
			this._AttributeValueTextBox.Name = "_AttributeValueTextBox";
			this._AttributeValueTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// _AttributeNameComboBox
			// 
			this._AttributeNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this._AttributeNameComboBox, "_AttributeNameComboBox");
			this._AttributeNameComboBox.FormattingEnabled = true;
			this._AttributeNameComboBox.Name = "_AttributeNameComboBox";
			this._AttributeNameComboBox.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// _AttributeValueComboBox
			// 
			this._AttributeValueComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._AttributeValueComboBox.FormattingEnabled = true;
			resources.ApplyResources(this._AttributeValueComboBox, "_AttributeValueComboBox");
			this._AttributeValueComboBox.Name = "_AttributeValueComboBox";
			this._AttributeValueComboBox.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
			// 
			// _ApplicationIdTextBox
			// 
			resources.ApplyResources(this._ApplicationIdTextBox, "_ApplicationIdTextBox");
			this._ApplicationIdTextBox.Name = "_ApplicationIdTextBox";
			this._ApplicationIdTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _TypeLabel
			// 
			resources.ApplyResources(this._TypeLabel, "_TypeLabel");
			this._TypeLabel.Name = "_TypeLabel";
			// 
			// _IndividualTypeComboBox
			// 
			resources.ApplyResources(this._IndividualTypeComboBox, "_IndividualTypeComboBox");
			this._IndividualTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._IndividualTypeComboBox.FormattingEnabled = true;
			this._IndividualTypeComboBox.Name = "_IndividualTypeComboBox";
			this._IndividualTypeComboBox.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// _GeneralGroupBox
			// 
			this._GeneralGroupBox.Controls.Add(this.label20);
			this._GeneralGroupBox.Controls.Add(this.label19);
			this._GeneralGroupBox.Controls.Add(this._PrivateComboBox);
			this._GeneralGroupBox.Controls.Add(this.label15);
			this._GeneralGroupBox.Controls.Add(this._LastNameTextBox);
			this._GeneralGroupBox.Controls.Add(this._MiddleNameTextBox);
			this._GeneralGroupBox.Controls.Add(this._ActiveComboBox);
			this._GeneralGroupBox.Controls.Add(this.label6);
			this._GeneralGroupBox.Controls.Add(this._NameLabel);
			this._GeneralGroupBox.Controls.Add(this._TypeLabel);
			this._GeneralGroupBox.Controls.Add(this._ApplicationIdTextBox);
			this._GeneralGroupBox.Controls.Add(this._FirstNameTextBox);
			this._GeneralGroupBox.Controls.Add(this.label9);
			this._GeneralGroupBox.Controls.Add(this._IndividualTypeComboBox);
			resources.ApplyResources(this._GeneralGroupBox, "_GeneralGroupBox");
			this._GeneralGroupBox.Name = "_GeneralGroupBox";
			this._GeneralGroupBox.TabStop = false;
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// _PrivateComboBox
			// 
			resources.ApplyResources(this._PrivateComboBox, "_PrivateComboBox");
			this._PrivateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._PrivateComboBox.FormattingEnabled = true;
			this._PrivateComboBox.Name = "_PrivateComboBox";
			this._PrivateComboBox.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// _LastNameTextBox
			// 
			resources.ApplyResources(this._LastNameTextBox, "_LastNameTextBox");
			this._LastNameTextBox.Name = "_LastNameTextBox";
			this._LastNameTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _MiddleNameTextBox
			// 
			resources.ApplyResources(this._MiddleNameTextBox, "_MiddleNameTextBox");
			this._MiddleNameTextBox.Name = "_MiddleNameTextBox";
			this._MiddleNameTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _ActiveComboBox
			// 
			resources.ApplyResources(this._ActiveComboBox, "_ActiveComboBox");
			this._ActiveComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._ActiveComboBox.FormattingEnabled = true;
			this._ActiveComboBox.Name = "_ActiveComboBox";
			this._ActiveComboBox.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// _OrganizationgroupBox
			// 
			this._OrganizationgroupBox.Controls.Add(this._SiteIdTextBox);
			this._OrganizationgroupBox.Controls.Add(this._OwnerTextBox);
			this._OrganizationgroupBox.Controls.Add(this._ICUserNameTextBox);
			this._OrganizationgroupBox.Controls.Add(this._DepartmentTextBox);
			this._OrganizationgroupBox.Controls.Add(this._LocationTextBox);
			this._OrganizationgroupBox.Controls.Add(this._OrganizationNameTextBox);
			this._OrganizationgroupBox.Controls.Add(this.label16);
			this._OrganizationgroupBox.Controls.Add(this.label18);
			this._OrganizationgroupBox.Controls.Add(this.label17);
			this._OrganizationgroupBox.Controls.Add(this.label12);
			this._OrganizationgroupBox.Controls.Add(this.label13);
			this._OrganizationgroupBox.Controls.Add(this.label14);
			resources.ApplyResources(this._OrganizationgroupBox, "_OrganizationgroupBox");
			this._OrganizationgroupBox.Name = "_OrganizationgroupBox";
			this._OrganizationgroupBox.TabStop = false;
			// 
			// _SiteIdTextBox
			// 
			this._SiteIdTextBox.AutoShowErrorString = true;
			this._SiteIdTextBox.ErrorMessageDisplayDuration = 3000;
			this._SiteIdTextBox.ErrorString = "Enter a value between 0 and 2147483647.";
			resources.ApplyResources(this._SiteIdTextBox, "_SiteIdTextBox");
			this._SiteIdTextBox.Mode = PELMEDEX.Windows.Forms.NumericTextBoxMode.Integer;
			this._SiteIdTextBox.Name = "_SiteIdTextBox";
			this._SiteIdTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _OwnerTextBox
			// 
			resources.ApplyResources(this._OwnerTextBox, "_OwnerTextBox");
			this._OwnerTextBox.Name = "_OwnerTextBox";
			this._OwnerTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _ICUserNameTextBox
			// 
			resources.ApplyResources(this._ICUserNameTextBox, "_ICUserNameTextBox");
			this._ICUserNameTextBox.Name = "_ICUserNameTextBox";
			this._ICUserNameTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _DepartmentTextBox
			// 
			resources.ApplyResources(this._DepartmentTextBox, "_DepartmentTextBox");
			this._DepartmentTextBox.Name = "_DepartmentTextBox";
			this._DepartmentTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _LocationTextBox
			// 
			resources.ApplyResources(this._LocationTextBox, "_LocationTextBox");
			this._LocationTextBox.Name = "_LocationTextBox";
			this._LocationTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// _OrganizationNameTextBox
			// 
			resources.ApplyResources(this._OrganizationNameTextBox, "_OrganizationNameTextBox");
			this._OrganizationNameTextBox.Name = "_OrganizationNameTextBox";
			this._OrganizationNameTextBox.TextChanged += new System.EventHandler(this._Control_TextChanged);
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// _BottomToolStrip
			// 
			resources.ApplyResources(this._BottomToolStrip, "_BottomToolStrip");
			this._BottomToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this._BottomToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ExpandToolStripButton});
			this._BottomToolStrip.Name = "_BottomToolStrip";
			// 
			// _ExpandToolStripButton
			// 
			this._ExpandToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this._ExpandToolStripButton, "_ExpandToolStripButton");
			this._ExpandToolStripButton.Name = "_ExpandToolStripButton";
			this._ExpandToolStripButton.Click += new System.EventHandler(this._ExpandToolStripButton_Click);
			// 
			// FindContactStartPage
			// 
			this.Controls.Add(this._BottomToolStrip);
			this.Controls.Add(this._GeneralGroupBox);
			this.Controls.Add(this._AddressGroupBox);
			this.Controls.Add(this._InteractionAddressGroupBox);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this._OrganizationgroupBox);
			this.Name = "FindContactStartPage";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this._OrganizationgroupBox, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this._InteractionAddressGroupBox, 0);
			this.Controls.SetChildIndex(this._AddressGroupBox, 0);
			this.Controls.SetChildIndex(this._GeneralGroupBox, 0);
			this.Controls.SetChildIndex(this._BottomToolStrip, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this._InteractionAddressGroupBox.ResumeLayout(false);
			this._InteractionAddressGroupBox.PerformLayout();
			this._AddressGroupBox.ResumeLayout(false);
			this._AddressGroupBox.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this._GeneralGroupBox.ResumeLayout(false);
			this._GeneralGroupBox.PerformLayout();
			this._OrganizationgroupBox.ResumeLayout(false);
			this._OrganizationgroupBox.PerformLayout();
			this._BottomToolStrip.ResumeLayout(false);
			this._BottomToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion // Designer stuff

		#region BorderlessRenderer Class

		private class BorderlessRenderer : ToolStripProfessionalRenderer
		{
			protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
			{
				// Do nothing, so the toolstrip doesn't have a background
			}

			protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
			{
				// Don't draw the border
			}
		}
		#endregion // BorderlessRenderer Class
	}
}
