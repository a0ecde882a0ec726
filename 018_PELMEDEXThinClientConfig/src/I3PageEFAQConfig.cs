/*
 * Provides a settings page where the user picks one of four e-FAQ search options, plus a static
 * check of whether the server reports e-FAQ support. The four radio buttons share one string
 * source bound to the "e-FAQ Search Option" setting, and each button supplies its own value:
 * Strict, Best, Generous or All. IsEFAQInstalled needs no page instance. It reads the "e-FAQ
 * Support" server parameter only while the connection is up, and it stores its outcome in a static
 * field before returning it.
 */
#region Using Directives
using System;
using System.Windows.Forms;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Desktop;

#endregion

namespace PELMEDEX.ThinClient.Config
{
    public class I3PageEFAQConfig : AWinFormUserSettingControlPage
    {
        #region Private Members
        //Is the EFAQ Supported Server Param of "1" from the server
        //'Installed' means the server side install of the client has been completed, and they can now use these features
        //*NOTE* This flag must be True for a successful "IsEFAQInstalled()" call to return True*NOTE*

        private const string EFAQSupportServerParameter = "e-FAQ Support";
        /// <summary>
        /// This field is static, so all instances share it. Every path through IsEFAQInstalled sets
        /// it before returning, so it holds the latest call's result.
        /// </summary>
        private static bool _IsEFaqInstalled = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private I3SettingRadioButton _i3SettingRBStrict;
        private I3SettingRadioButton _i3SettingRBBest;
        private I3SettingRadioButton _i3SettingRBGenerous;
        private I3SettingRadioButton _i3SettingRBAll;
        /// <summary>
        /// The four radio buttons all write through this one source. Each button contributes its
        /// StringSourceSettingValue, so only the selected option's text is stored under the
        /// setting.
        /// </summary>
        private I3SettingStringSource _i3QueryResultsRadioGroup;
        private System.Windows.Forms.Label label1;
        #endregion
        #region Constructor
        public I3PageEFAQConfig()
        {
            this.InitializeComponent();
        }
        #endregion
        #region Public (Static) Methods
        /// <summary>
        /// Returns true only when the connection is up, the parameter exists, and its value, once
        /// trimmed, is exactly "1". For example, " 1 " gives true, while "true", "0" or an empty
        /// value give false.
        /// </summary>
        public static bool IsEFAQInstalled()
        {
            using (TraceTopics.UserSettings.scope("IsEFAQInstalled"))
            {
                TraceTopics.UserSettings.status(
                    "Perform eFAQ Server Param check to see if it has been 'installed'");

                // Without a connection no lookup is attempted, and the result is false along with
                // a traced warning.
                if (ConnManager.Up)
                {
                        try
                        {
                            string value = false.ToString();
                            // Resetting before the lookup means a missing parameter yields false
                            // rather than the result of an earlier call.
                            _IsEFaqInstalled = false;
                            if (ConnManager.ServerParameters.GetServerParameter(
                                EFAQSupportServerParameter, out value))
                            {
                                if (!string.IsNullOrEmpty(value))
                                {
                                    //If we can convert it to a Boolean our configured EFAQ Server Params are set
                                    try
                                    {
                                        string boolValue = value.Trim();
                                        // The comparison is an exact string match on the trimmed
                                        // text, not a Boolean parse.
                                        _IsEFaqInstalled = (boolValue == "1") ? true : false;
                                        TraceTopics.UserSettings.always("E-FAQ Support Server Param = {}", value);
                                    }
                                    catch (Exception ex)
                                    {
                                        TraceTopics.UserSettings.exception(ex,
                                                                           "Error converting retrieved server parameter value ({}) to Boolean. Defaulting to false.",
                                                                           value);
                                        _IsEFaqInstalled = false;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure during the lookup is traced and treated as not
                            // installed, so callers never see the exception.
                            TraceTopics.UserSettings.exception(ex, "I3PageEFAQConfig.IsEFAQInstalled()");
                            _IsEFaqInstalled = false;
                        }
                }
                else
                {
                    TraceTopics.UserSettings.warning(
                        "Connection is NOT up.  Will NOT be performing a eFAQ license check at this time.");
                    _IsEFaqInstalled = false;
                }
                return _IsEFaqInstalled;
            }
        }
        #endregion

        #region Public Methods

        #endregion

        #region Protected Methods
        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base page
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This method contains the application setting controls that are created at runtime
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageEFAQConfig));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this._i3SettingRBStrict = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
            this._i3SettingRBBest = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
            this._i3SettingRBGenerous = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
            this._i3QueryResultsRadioGroup = new PELMEDEX.ThinClient.Config.I3SettingStringSource(this.components);
            this._i3SettingRBAll = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this._i3SettingRBStrict);
            this.groupBox1.Controls.Add(this._i3SettingRBBest);
            this.groupBox1.Controls.Add(this._i3SettingRBGenerous);
            this.groupBox1.Controls.Add(this._i3SettingRBAll);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _i3SettingRBStrict
            // 
            resources.ApplyResources(this._i3SettingRBStrict, "_i3SettingRBStrict");
            this._i3SettingRBStrict.DefaultValue = false;
            this._i3SettingRBStrict.Name = "_i3SettingRBStrict";
            this._i3SettingRBStrict.SettingIndex = -1;
            this._i3SettingRBStrict.SettingStringSourceControl = this._i3QueryResultsRadioGroup;
            this._i3SettingRBStrict.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this._i3SettingRBStrict.StringSourceSettingValue = "Strict";
            this._i3SettingRBStrict.TabStop = true;
            this._i3SettingRBStrict.UseVisualStyleBackColor = true;
            // 
            // _i3SettingRBBest
            // 
            resources.ApplyResources(this._i3SettingRBBest, "_i3SettingRBBest");
            this._i3SettingRBBest.DefaultValue = false;
            this._i3SettingRBBest.Name = "_i3SettingRBBest";
            this._i3SettingRBBest.SettingIndex = -1;
            this._i3SettingRBBest.SettingStringSourceControl = this._i3QueryResultsRadioGroup;
            this._i3SettingRBBest.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this._i3SettingRBBest.StringSourceSettingValue = "Best";
            this._i3SettingRBBest.TabStop = true;
            this._i3SettingRBBest.UseVisualStyleBackColor = true;
            // 
            // _i3SettingRBGenerous
            // 
            resources.ApplyResources(this._i3SettingRBGenerous, "_i3SettingRBGenerous");
            this._i3SettingRBGenerous.DefaultValue = false;
            this._i3SettingRBGenerous.Name = "_i3SettingRBGenerous";
            this._i3SettingRBGenerous.SettingIndex = -1;
            this._i3SettingRBGenerous.SettingStringSourceControl = this._i3QueryResultsRadioGroup;
            this._i3SettingRBGenerous.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this._i3SettingRBGenerous.StringSourceSettingValue = "Generous";
            this._i3SettingRBGenerous.TabStop = true;
            this._i3SettingRBGenerous.UseVisualStyleBackColor = true;
            // 
            // _i3QueryResultsRadioGroup
            // 
            this._i3QueryResultsRadioGroup.DefaultValue = "";
            this._i3QueryResultsRadioGroup.SettingName = "e-FAQ Search Option";
            this._i3QueryResultsRadioGroup.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this._i3QueryResultsRadioGroup.StringSeparator = "";
            this._i3QueryResultsRadioGroup.TraceSettingValues = true;
            // 
            // _i3SettingRBAll
            // 
            resources.ApplyResources(this._i3SettingRBAll, "_i3SettingRBAll");
            this._i3SettingRBAll.DefaultValue = false;
            this._i3SettingRBAll.Name = "_i3SettingRBAll";
            this._i3SettingRBAll.SettingIndex = -1;
            this._i3SettingRBAll.SettingStringSourceControl = this._i3QueryResultsRadioGroup;
            this._i3SettingRBAll.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this._i3SettingRBAll.StringSourceSettingValue = "All";
            this._i3SettingRBAll.TabStop = true;
            this._i3SettingRBAll.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // I3PageEFAQConfig
            // 
            AllowChangeDefaultValue = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "I3PageEFAQConfig";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
