/*
 * Lets a user edit a workflow's summary settings in a WPF control whose DataContext is the
 * designer controller. The starting-state combo mirrors the workflow's StateList: a ListChanged
 * handler rebuilds it, and picking another entry moves that state to the front of the list.
 * Buttons open dialogs that rename the process or set dynamic details, and another resets the
 * locale to the default after confirmation. Dispose detaches the ListChanged handler.
 */
using System.Windows;
using System.Windows.Controls;

using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.ProcessAutomation.ActionDisplay;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
	/// <summary>
	/// Interaction logic for WorkflowSummary.xaml
	/// </summary>
	public partial class WorkflowSummary : UserControl, System.IDisposable
	{
		private readonly WorkflowData        _workflowData;
		private readonly IDesignerController _controller;

		public WorkflowSummary()
		{
			// Shared resources are merged before InitializeComponent so that resources the XAML
			// refers to resolve while it loads.
			CommonWpfResources.AddToMergedDictionary(Resources.MergedDictionaries);
			InitializeComponent();
		}

		public WorkflowSummary(IDesignerController controller) : this()
		{ 
			GuardTrace.ArgumentNotNull(controller, "workflowData", TraceTopics.Main);
			DataContext = _controller = controller;
			// The as-cast yields null when the controller holds something other than WorkflowData.
			// In that case no subscription is made and the combo stays empty.
			_workflowData = _controller.DesignableObject as WorkflowData;

			if(_workflowData != null)
			{
				_workflowData.StateList.ListChanged += StateList_ListChanged;
			}

			UpdateStateList();
		}

		private void UpdateStateList()
		{
			// Clearing first makes the items an exact copy of StateList order. For example, states
			// A, B, C give items A, B, C, with A selected.
			_startingStateCombo.Items.Clear();

			if(_workflowData != null)
			{
				foreach(StateData state in _workflowData.StateList)
				{
					_startingStateCombo.Items.Add(state);
				}
			}

			if(_startingStateCombo.Items.Count > 0)
			{
				_startingStateCombo.SelectedIndex = 0;
			}
		}

		private void OnSetDynamicDetails(object sender, RoutedEventArgs e)
		{
			SetDynamicDetails();
		}

		private void OnChangeProcessName(object sender, RoutedEventArgs e)
		{
			ChangeProcessName();
		}

		private void ChangeProcessName()
		{
			NewDesignableObjectDialog dlg = 
				new NewDesignableObjectDialog(_workflowData);
			// Name and description are written back to the workspace member only when the dialog
			// closes with OK.
			dlg.IsNameValidDelegate = ProcessNameCheck;
			dlg.DescriptionRequired = true;
			dlg.DisplayName = _controller.WorkspaceMember.Name;
			dlg.Description = _controller.WorkspaceMember.Description;

			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				_controller.WorkspaceMember.Name = dlg.DisplayName;
				_controller.WorkspaceMember.Description = dlg.Description;
			}
		}

		private string ProcessNameCheck(string name)
		{
			// Returns null for the current name, so keeping it skips the definition's check. Any
			// other name goes to CheckNameValidation.
			if (name == _controller.WorkspaceMember.Name)
			{
				return null;
			}
			return ((WorkflowDefinition)_workflowData.Definition).CheckNameValidation(name);
		}

		private void SetDynamicDetails()
		{
			DetailsPrompt dp = new DetailsPrompt(_workflowData);
			dp.ShowDialog();
		}

		private void StateList_ListChanged(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args)
		{
			UpdateStateList();
		}

		private void OnStartingStateComboChanged(object sender, SelectionChangedEventArgs e)
		{
			if (_startingStateCombo.SelectedItem == null)
			{
				return;
			}

			// We can assume that the starting state must be in slot 0, so if this item is not in slot 0
			// we should move it to zero
			if(_startingStateCombo.SelectedItem != _workflowData.StateList[0])
			{
				// If the move raises ListChanged, the combo is rebuilt with this state at index 0
				// and selected. The re-entered handler then finds it already first and does
				// nothing more.
				_workflowData.StateList.Move(_startingStateCombo.SelectedIndex, 0);
			}
		}

		private void OnLocaleComboChanged(object sender, SelectionChangedEventArgs e)
		{
			// A cleared selection, or any item that is not an ILocale, sets LocaleId to null.
			if (_localeCombo.SelectedItem is ILocale locale)
				_workflowData.LocaleId = locale.Id;
			else
				_workflowData.LocaleId = null;
		}

		private void OnResetLocale(object sender, RoutedEventArgs e)
		{
			using (TraceTopics.Main.scope("WorkflowSummary.OnResetLocale"))
			{
				IProcessAutomationService pas = ServicesManager.Get<IProcessAutomationService>(true);
				try
				{
					// With no default locale only a warning is shown. With a default locale,
					// LocaleId changes only after a Yes answer. If the service is unavailable, no
					// message appears and nothing changes.
					ILocale defaultLocale = Core.Locales.DefaultLocale;
					if (defaultLocale == null)
					{
						TraceTopics.Main.warning("There was no default locale available to reset on the process.");
						if (pas != null)
						{
							pas.ShowMessage(System.Windows.Forms.Form.ActiveForm, Properties.Resources.Locale_NoDefaultAvailable,
								System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop, System.Windows.Forms.MessageBoxDefaultButton.Button1);
						}
					}
					else
					{
						// We have a default locale so we'll ask the user if they want to reset the process to use
						// the default locale
						if (pas != null)
						{
							TraceTopics.Main.status("Default locale is '{}'", defaultLocale.LongDisplayName);
							if (pas.ShowMessage(System.Windows.Forms.Form.ActiveForm, string.Format(Properties.Resources.Locale_Switch, defaultLocale.LongDisplayName),
								System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
							{
								TraceTopics.Main.status("User confirmed setting the process locale to '{}'", defaultLocale.LongDisplayName);
								_workflowData.LocaleId = defaultLocale.Id;
							}
							else
							{
								TraceTopics.Main.status("User did not wish to change the locale.  Process locale still set to '{}'", _workflowData.LocaleId);
							}
						}
					}
				}
				catch (System.Exception exc)
				{
					// Any exception is traced and reported with a generic error message instead of
					// propagating.
					TraceTopics.Main.exception(exc, "Exception caught in OnResetLocale");

					if (pas != null)
					{
						pas.ShowMessage(System.Windows.Forms.Form.ActiveForm, Properties.Resources.Error_Operation,
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					}
				}
			}
		}

		public void Dispose()
		{
			// Detaching stops the state list from holding this control and rebuilding its combo
			// after disposal.
			if (_workflowData != null)
			{
				_workflowData.StateList.ListChanged -= StateList_ListChanged;
			}
			_startingStateCombo.Items.Clear();
		}
	}

	public class IsCurrentLocale : System.Windows.Data.IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Collapses the element when the bound string equals the default locale's id. A different
		/// id, a non-string value or no default locale gives Visible.
		/// </summary>
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			ILocale defLocale = Core.Locales.DefaultLocale;
			if ((defLocale != null)
				&& (value is string)
				&& (string)value == defLocale.Id)
			{
				return Visibility.Collapsed;
			}
			else
				return Visibility.Visible;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The converter is one-way, so converting back always throws.
			throw new System.NotSupportedException();
		}

		#endregion
	}
}
