using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.MainForm;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	internal class DialogParmPasser
	{
		public DialogResult dlgResult = DialogResult.Cancel;
	}

	internal class ConnectFailedDialogParmPasser : DialogParmPasser
	{
		public string dlgErrorStr = string.Empty;
	}

	internal class ConnectDialogParmPasser : DialogParmPasser
	{
		public bool doBackgroundConnect = false;
	}

	/// <summary>
	/// Prime form class.
	/// </summary>
	internal class OutlookPrimeForm : PELMEDEX.ThinClient.Desktop.PrimeForm
	{
		private delegate void NewClientDelegate(InvokeClientControlWrapper Client);
		private delegate void PopDelegate();

		private System.Windows.Forms.Panel topPanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel bottomPanel;

		/// <summary>Designer required container.</summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label2;
		public PELMEDEX.ThinClient.Status.StatusCombo userStatus;

		//This keeps track of pending Pop requirements.  This was added because
		//sometimes we may call pop and then Outlook hooks us up to the Calls folder
		//and triggers another pop.  We don't want that so we set the flag to true
		//when we experience that situation and check it in Pop, then set it to false
		//if it is true.
		private bool m_bSuppressPop = false;

		private ClientControlWrapper m_clientControl;
		private string m_clientControlLock = "lock";

		static OutlookPrimeForm()
		{
			// the picture control causes the control that contains it to create the WebBrowser ActiveX
			// control hosting code.  The WebBrowser host code creates the IWMPPlayer4 ActiveX controls
			// on another thread causing the plugin socket to go deaf. Part 1 of this fix is to cause
			// the hosting code to load up.  This part does so by reflective programming.  The Part 2
			// fix occurs in the remote loader.

			Type controlType = typeof(Control);

			controlType = controlType.GetNestedType("ActiveXImpl", BindingFlags.NonPublic);

			System.Reflection.FieldInfo field = controlType == null ? null : controlType.GetField("globalActiveXCount", BindingFlags.NonPublic | BindingFlags.Static);

			// need to add the ref count up to make sure the memory is held and not released
			if (field != null) field.SetValue(null, Convert.ToInt32(field.GetValue(null)) + 1);
		}

		public bool SuppressPop
		{
			get { return m_bSuppressPop; }
			set { m_bSuppressPop = value;}
		}

		/// <summary>Gets the localized help file.</summary>
		public override string HelpFile
		{
			get 
			{
				string sRet = PELMEDEX.Windows.Forms.Help.HelpUtils.GetLocalizedHelpFile(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "icoe.chm");
				TraceTopics.OutlookInteractionClient.note("Returning '{}' for location of help file.", sRet);
				return sRet; 
			}
		} // HelpFile

		public Control DummyParentControl
		{
			get { return label2; }
		}

		public OutlookPrimeForm()
		{
			PELMEDEX.ThinClient.Desktop.HibernationServiceProvider.HibernationService = new PELMEDEX.ThinClient.MainForm.HibernationService(this);

			// If we are designing the control we need the settings to be this or else
			// we don't see the form.
			if(DesignMode)
			{
				this.Left = 0;
				this.Top = 0;
			}
			else
			{
				this.Left = 50;
				this.Top = 50;
			}

			// Make small so that the integration doesn't think I'm trying to pop all of Outlook up.
			this.Width = 50;
			this.Height = 50;
			InitializeComponent();
			
			//MRU.
			userStatus.MaxMRU = 6;
			userStatus.MRUTimerInterval = 50;
			userStatus.LoadStatuses(true);
		}


		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}


		/// <summary>
		/// IinProcess IPC messaage handler.  Executed when thick client requests a "pop".
		/// </summary>
		public override void Pop()
		{
			if(InvokeRequired)
			{
				TraceTopics.OutlookInteractionClient.note("PrimeForm::Pop (invoke)");
				BeginInvoke(new PopDelegate(Pop));
				return;
			}

			using(TraceTopics.OutlookInteractionClient.scope("PrimeForm::Pop"))
			{
				try
				{
					//As a class member this keeps track of pending Pop requirements.  This was added because
					//sometimes we may call pop and then Outlook hooks us up to the Calls folder
					//and triggers another pop.  We don't want that so we set the flag to true
					//when we experience that situation and check it here and then set it to false
					//if it is true.
					if(m_bSuppressPop)
					{
						TraceTopics.OutlookInteractionClient.note("Calls folder pop suppressed.");
						m_bSuppressPop = false;
						return;
					}
					else
						TraceTopics.OutlookInteractionClient.note("Calls folder pop not suppressed.");


					//Get the active explorer.
					//
					ExplorerWrapper Explorer = OCRuntime.ActiveExplorerWrapper;

					if(null != Explorer)
					{
						TraceTopics.OutlookInteractionClient.note("ActiveExplorer not null.  Calling Display.");

						Explorer.DisplayEx();
		
						if(!Explorer.NavigateToCallsFolder(false))
							TraceTopics.OutlookInteractionClient.warning("Unable to 'pop' Calls folder.  Maybe it has been deleted?");

						try
						{
							// Need to restore the window state and activate.
							if(Explorer.Explorer.WindowState == Outlook9.OlWindowState.olMinimized)
							{
								TraceTopics.OutlookInteractionClient.note("Setting window state to olNormalWindow");
								Explorer.Explorer.WindowState = Outlook9.OlWindowState.olNormalWindow;
							}
						}
						catch
						{
							// Just in case.  We don't care because we are just trying to get it foreground if possible.
						}
							
						try
						{
							TraceTopics.OutlookInteractionClient.note("Activating explorer");
							Explorer.Explorer.Activate();
						}
						catch
						{
							// Just in case.  We don't care because we are just trying to get it foreground if possible.
						}
					}
					else
						TraceTopics.OutlookInteractionClient.note("Unable to 'pop' Calls folder.  There is no active Outlook Explorer.");
				}
				catch(Exception ex)
				{
					TraceTopics.OutlookInteractionClient.exception(ex, "Exception caught in OutlookPrimeForm.Pop");
				}
			}
		} // Pop()
	

		/// <summary>
		/// Event handler for IinProcess "Please close" message.
		/// </summary>
		public override void Exit()
		{
			// Quit Outlook.
			using(TraceTopics.OutlookInteractionClient.scope("PrimeForm::Exit()"))
			{
				if(null != OCRuntime.OutlookApplication)
					OCRuntime.OutlookApplication.Quit();
			}
		} // Exit()


		#region Component Designer generated code
		/// <summary>
		/// Since the DockArea must be on the main thread we must pass the particular
		/// instance back to the main thread during construction.  The generated code
		/// for the interaction client usually resides on the main thread.
		/// </summary>
		/// <param name="Ctrl"></param>
		public void ForceControlToShowItself(ClientControlWrapper Ctrl)
		{
			if(null != Ctrl)
			{
				DotNetClientDockArea dockArea = Ctrl.ClientControl;

				bottomPanel.Controls.Add(dockArea);
				dockArea.Visible = true;
				this.Refresh();
				bottomPanel.Controls.Remove(dockArea);
				this.Refresh();
			}
		} // ForceControlToShowItself()


		/// <summary>
		/// Generated designer method.  DO NOT EDIT!
		/// </summary>
		private void InitializeComponent()
		{
			this.topPanel = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.userStatus = new PELMEDEX.ThinClient.Status.StatusCombo();
			this.topPanel.SuspendLayout();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.label2);
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(224, 48);
			this.topPanel.TabIndex = 1;
			this.topPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.topPanel_Paint);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(192, 32);
			this.label2.TabIndex = 0;
			this.label2.Text = "Interaction Client Outlook Edition Prime Form";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 23);
			this.label1.TabIndex = 0;
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.userStatus);
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bottomPanel.Location = new System.Drawing.Point(0, 48);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(224, 40);
			this.bottomPanel.TabIndex = 0;
			// 
			// userStatus
			// 
			this.userStatus.Enabled = false;
			this.userStatus.InInvalidState = false;
			this.userStatus.Location = new System.Drawing.Point(16, 8);
			this.userStatus.MaxMRU = 10;
			this.userStatus.MRUTimerInterval = 2000;
			this.userStatus.Name = "userStatus";
			this.userStatus.ShowAvailableStatuses = true;
			this.userStatus.ShowDoNotDisturbStatuses = true;
			this.userStatus.ShowUnselectableStatuses = false;
			this.userStatus.Size = new System.Drawing.Size(192, 21);
			this.userStatus.TabIndex = 0;
			this.userStatus.Text = "userStatus";
			// 
			// OutlookPrimeForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(224, 88);
			this.ControlBox = false;
			this.Controls.Add(this.bottomPanel);
			this.Controls.Add(this.topPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OutlookPrimeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "PrimeForm";
			this.TopMost = true;
			this.topPanel.ResumeLayout(false);
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Outlook Add-in would like to get the ClientControl from the prime form.
		/// </summary>
		/// <returns>A ClientControlWrapper</returns>
		public ClientControlWrapper GetClientControl()
		{
			ClientControlWrapper ClientControlWrap = null;

			using(TraceTopics.OutlookInteractionClient.scope("GetClientControl"))
			{
				lock(m_clientControlLock)
				{
					TraceTopics.OutlookInteractionClient.note("Locked ClientControlLock");

					//Is there a ClientControl here? 
					if(null != m_clientControl)
					{
						TraceTopics.OutlookInteractionClient.note("Re-Using existing Control.");
						ClientControlWrap = m_clientControl;

						// For some reason VPN issues were causing problems when the
						// client was sitting ideal waiting for connection opportunity.
						// By forcing a refresh here mitigates that situation.
						this.Refresh();
						
						m_clientControl = null;
					}
					else // no ClientControl here
					{
						TraceTopics.OutlookInteractionClient.note("Creating new ClientControl");
					}
				}

				if(null == ClientControlWrap)
				{
					InvokeClientControlWrapper invokeControlWrap = new InvokeClientControlWrapper();
					InternalGetClientControl(invokeControlWrap);
					ClientControlWrap = invokeControlWrap.CtrlWrapper;
					invokeControlWrap.CtrlWrapper = null;
					invokeControlWrap = null;
				}

				TraceTopics.OutlookInteractionClient.note("Result is {}null.", ((null == ClientControlWrap) ? "" : "not "));
			}

			return ClientControlWrap;
		} // GetClientControl()

		/// <summary>
		/// Creates a new ClientControl.
		/// </summary>
		private void InternalGetClientControl(InvokeClientControlWrapper Client)
		{
			using(TraceTopics.OutlookInteractionClient.scope("InternalGetClientControl"))
			{
				if(InvokeRequired)
				{
					TraceTopics.OutlookInteractionClient.note("InternalGetClientControl (invoke)");
					NewClientDelegate	ClientControlDelegate = new NewClientDelegate(InternalGetClientControl);
					Invoke(ClientControlDelegate, new object[] {Client});
					return;
				}
				
				using(TraceTopics.OutlookInteractionClient.scope("InternalGetClientControl Processing"))
				{
					Client.CtrlWrapper = new ClientControlWrapper();
					Client.CtrlWrapper.Initialize();

					ForceControlToShowItself(Client.CtrlWrapper);

					Client.ControlShown = true;
				}
			}
		} // InternalGetClientControl()
		

		/// <summary>Return the client ControlWrapper for reuse.</summary>
		/// <param name="ClientControlWrap"></param>
		public void ReturnClientControl(ref ClientControlWrapper ClientControlWrap)
		{
			using(TraceTopics.OutlookInteractionClient.scope("ReturnClientControl"))
			{
				if(ClientControlWrap == null)
					return;

				lock(m_clientControlLock)
				{
					TraceTopics.OutlookInteractionClient.note("Locked ClientControlLock");

					//Keep the first one.
					if(null == m_clientControl)
					{
						TraceTopics.OutlookInteractionClient.note("PrimeForm is going to hold on to this ClientControl.");
						m_clientControl = ClientControlWrap; 

						this.Refresh();

						ClientControlWrap = null;
					}
				}
			}
		}

		private void topPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
	} // class OutlookPrimeForm


	
	internal class InvokeClientControlWrapper
	{
		public ClientControlWrapper CtrlWrapper = null;
		public bool ControlShown = false;
	}

	public class ClientControlWrapper : IDisposable
	{
		private DotNetClientDockArea m_dotNetClientDockArea;

		public ClientControlWrapper()
		{

		}

		public void Initialize()
		{
			m_dotNetClientDockArea = new DotNetClientDockArea();
			m_dotNetClientDockArea.Dock		= DockStyle.Fill;
			m_dotNetClientDockArea.Visible	= true;

			// Designer() creates its own dock area out of necessity, so the
			// configuration that we want isn't put into OCRuntime.  Because of
			// this we get some stuff constructed twice, which seems to be OK.
			OCRuntime.Instance.ConfigureFromIASettings();
		}



		public DotNetClientDockArea ClientControl
		{
			get { return m_dotNetClientDockArea; }
		}


		public void DisposeClientControl()
		{
			if(null != m_dotNetClientDockArea)
			{
				m_dotNetClientDockArea.Dispose();
				m_dotNetClientDockArea = null;
			}
		}
		#region IDisposable Members

		public void Dispose()
		{
			DisposeClientControl();
		}

		#endregion
	}
} // namespace PELMEDEX.Integrations.MSOutlook.Runtime
