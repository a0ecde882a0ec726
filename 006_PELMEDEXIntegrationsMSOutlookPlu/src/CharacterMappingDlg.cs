/*
 * Edits the set of letters or symbols that translate to one phone-keypad digit. A caller sets
 * DestinationChars and SourceChars and registers the other digits' mappings through
 * AddRestrictedMapping before showing the dialog, because OnLoad copies the two strings into the
 * controls only once. Typing a space or a digit is blocked, and Sort orders the entered
 * characters. OK validates them: a character repeated within this mapping, or already used by a
 * registered mapping that has a digit, keeps the dialog open with a message. Otherwise the
 * space-free text is written back to SourceChars for the caller to read.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms ;

using PELMEDEX.Windows.Forms;
using PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop ;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	/// <summary>
	/// Dialog for editing the characters that are mapped to a single digit.
	/// </summary>
	internal class CharacterMappingDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label lblDestChars;
		private System.Windows.Forms.TextBox txtSourceChars;
		private System.Windows.Forms.Button sort;

		private string m_destChars = "";
		private string m_sourceChars = "";
		/// <summary>
		/// Holds CharacterMappings instances; okButton_Click treats every source character of those
		/// with a non-empty DestinationChars as unavailable for this dialog.
		/// </summary>
		private ArrayList m_restrictedMappings = new ArrayList();

		/// <summary>
		/// This class is required by the designer.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CharacterMappingDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			txtSourceChars.KeyPress += new KeyPressEventHandler(txtSourceChars_KeyPress);
		}

		/// <summary>
		/// Contains the digit destination characters assigned to this character mapping.  Each character should
		/// be 0 through 9.
		/// </summary>
		public string DestinationChars
		{
			get
			{
				return m_destChars;
			}
			set
			{
				// A null assignment is stored as an empty string, so the getter and OnLoad never
				// see null.
				if (value != null)
				{
					m_destChars = value;
				}
				else
				{
					m_destChars = "";
				}
			}
		}

		/// <summary>
		/// Contains the character sources that are to be mapped to each digit.
		/// </summary>
		public string SourceChars
		{
			get
			{
				return m_sourceChars;
			}
			set
			{
				if (value != null)
				{
					m_sourceChars = value;
				}
				else
				{
					m_sourceChars = "";
				}
			}
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);

			// Copies the caller-set values once; changes to the properties after loading are not
			// reflected in the controls.
			lblDestChars.Text = m_destChars;
			txtSourceChars.Text = m_sourceChars;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CharacterMappingDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.lblDestChars = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSourceChars = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.sort = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblDestChars
            // 
            resources.ApplyResources(this.lblDestChars, "lblDestChars");
            this.lblDestChars.Name = "lblDestChars";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtSourceChars
            // 
            resources.ApplyResources(this.txtSourceChars, "txtSourceChars");
            this.txtSourceChars.Name = "txtSourceChars";
            this.txtSourceChars.TextChanged += new System.EventHandler(this.txtSourceChars_TextChanged);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            // 
            // sort
            // 
            resources.ApplyResources(this.sort, "sort");
            this.sort.Name = "sort";
            this.sort.Click += new System.EventHandler(this.sort_Click);
            // 
            // CharacterMappingDlg
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.ControlBox = false;
            this.Controls.Add(this.sort);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.txtSourceChars);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblDestChars);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CharacterMappingDlg";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		private void okButton_Click(object sender, EventArgs e)
		{
			string sc = txtSourceChars.Text;
			// Spaces are dropped before validation, so they never count as duplicates and are
			// never saved.
			sc = sc.Replace(" ", "");

			char[] chars = sc.ToCharArray();

			// Each character is searched for in the rest of the string; for "aba" the first pass
			// finds the second 'a' at index 2 and reports 'a'. The last character needs no pass of
			// its own because every earlier pass already compared against it.
			for (int i = 0; i < sc.Length - 1; i++)
			{
				if(sc.IndexOf(chars[i], i + 1) != -1)
				{
					LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("DUPLICATE_MAPPING_CHAR_IN_CURRENT_MAP"), chars[i].ToString()), this.Text);
					// Overrides the OK button's DialogResult so the form stays open for correction
					// instead of closing.
					this.DialogResult = DialogResult.None;
					return;
				}
			}

			for (int i = 0; i < m_restrictedMappings.Count; i++)
			{
				CharacterMappings map = (CharacterMappings) m_restrictedMappings[i];
				// Mappings with no digit assigned are skipped, so their characters remain usable
				// here.
				if (map.DestinationChars.Length > 0)
				{
					char[] mapChars = map.SourceChars.ToCharArray();
					for (int j = 0; j < chars.Length; j++)
					{
						for (int k = 0; k < mapChars.Length; k++)
						{
							if (chars[j] == mapChars[k])
							{
								LocalizedMessageBox.Show(this, 
									string.Format(Localization.LoadString("DUPLICATE_MAPPING_CHAR_IN_OTHER_MAP"), 
									chars[j], this.DestinationChars, map.DestinationChars),
									this.Text);
								this.DialogResult = DialogResult.None;
								return;
							}
						}
					}
				}
			}

			// Only reached when both checks pass; the cleaned text is what the caller reads back
			// after the dialog closes with OK.
			this.SourceChars = sc;
		}

		/// <summary>
		/// Adds a character mapping that is to be considered a base mapping.  This class will
		/// ensure that duplicate mappings are not permitted in those mappings.
		/// </summary>
		/// <param name="map"></param>
		public void AddRestrictedMapping(CharacterMappings map)
		{
			m_restrictedMappings.Add(map);
		}

		private void sort_Click(object sender, System.EventArgs e)
		{
			string sc = txtSourceChars.Text;
			sc = sc.Replace(" ", "");

			// Clearing the box also removes any spaces that were its only content; focus and
			// selection are left unchanged in this case.
			if (sc.Length == 0)
			{
				txtSourceChars.Text = "";
				return;
			}

			char[] tmpChars = sc.ToCharArray();
			char tmpChar;

			// Very spiffy buble sort is spiffy with this small amount of data.
			for(int i = 0; i < tmpChars.Length; i++)
			{
				for(int j = i + 1; j < tmpChars.Length; j++)
				{
					if(tmpChars[i] > tmpChars[j])
					{
						tmpChar = tmpChars[i];
						tmpChars[i] = tmpChars[j];
						tmpChars[j] = tmpChar;
					}	
				}
			}

			txtSourceChars.Text = new string(tmpChars);
			txtSourceChars.Focus();
			txtSourceChars.SelectAll();

		}

		private void txtSourceChars_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void txtSourceChars_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Marking the key handled stops spaces and digits from being typed into the box; a
			// digit listed as a source would override its own identity entry in
			// SearchSettings.SetupCoreArrayMappings.
			if(e.KeyChar == ' ' || (e.KeyChar >= '0' && e.KeyChar <= '9'))	
			{
				e.Handled = true;
			}
		}
	}
}
