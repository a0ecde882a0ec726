using System.Collections;


// Variant/Iterator, or list/visitor DP, a MUST READ for overview of what this is all about,
// GoF DP can also be read, but the GoF seems a little confusing on alot of terminology.

namespace PELMEDEX.ThinClient.Config.WinConfig {
	// the client language here of the seemingly odd/surprising enumeration is used to insure the
	// order of iteration, which makes since b/c the operation on the iteration is relative to the config UI

	/// <summary>
	/// This class is an abstract list that contains the functionality needed to behave 
	/// like a specific list such as error control state changes, or
	/// modifications within the IUserSettingControlCallback controls, such
	/// a list requires a list manipulation function (based on some condition) for
	/// addition or removal of IUserSettingControlCallback controls, and a way to 
	/// process IUserSettingControlCallback controls for addition/removal assay
	/// (see the good book by GoF, this is an illustration of the variant
	/// visitor/iterator system, a classical DP implementation).
	/// </summary>
	internal class ConfigUserControlCollection : CollectionBase {

		protected SettingsMain m_mainForm;

		public IUserSettingControlCallback Add(IUserSettingControlCallback cb) {
			List.Add(cb);
			return cb;
		}//Add

		public void Remove(IUserSettingControlCallback cb) {
			List.Remove(cb);
		}//Remove

		
		/// <summary>
		/// Compares references only, so an overridden Equals has no effect here.
		/// </summary>
		public bool Contains(IUserSettingControlCallback cb) {
			foreach (IUserSettingControlCallback tp in List) {
				if (tp == cb) return true;
			}
			return false;
		}//Contains

		

		public int ControlCount {
			get { return List.Count; }
		}//ControlCount


		// strangely enough visitors/iterators usd this call very interestingly for specific list functionality (add/remove/etc...)
		public bool ProcessControlForCollection(IUserSettingControlCallback cb) {
			return AddOrRemoveFromCollectionAsAppropriate(cb);
		}//ProcessControlForCollection

		public bool CheckControl(IUserSettingControlCallback ctrl) {
			return AddOrRemoveFromCollectionAsAppropriate(ctrl);
		}

		/// <summary>
		/// Objects that are not IUserSettingControlCallback are ignored and give false.
		/// </summary>
		public bool ProcessControlForCollection(object obj) {
			bool ReturnValue = false;

			if (obj is IUserSettingControlCallback) {
				ReturnValue = ProcessControlForCollection((IUserSettingControlCallback)obj);
			}

			return ReturnValue;
		}//ProcessControlForCollection


		/// <summary>
		/// The base list never changes membership.
		/// </summary>
		public virtual bool AddOrRemoveFromCollectionAsAppropriate(IUserSettingControlCallback ctrl) {
			return false;
		}

		public void AssignMainWindow(SettingsMain MainForm) {
			m_mainForm = MainForm;
		}//AssignMainWindow

	}//ConfigUserControlCollection




	
	// dirty controls collection accepts or removes pages that contain 
	// modifications that merit such actions
	internal class DirtyControls : ConfigUserControlCollection {

		/// <summary>
		/// A control that is excused, meaning no connection on a page that needs one, is always
		/// treated as unmodified and removed. The main form hears of it only when membership
		/// actually changes, with false on add and true on removal.
		/// </summary>
		public override bool AddOrRemoveFromCollectionAsAppropriate(IUserSettingControlCallback cb) {
			bool ReturnValue = SettingControlStaticHelpers.ReturnNonModifiedWithoutError(cb);

			string ReasonModified = "";

			// IsModified is asked only when the control is not excused, so ReasonModified stays ""
			// otherwise.
			if (!ReturnValue && cb.IsModified(ref ReasonModified)) {
				if (!Contains(cb)) {
					Add(cb);

					if (m_mainForm != null) {
						m_mainForm.ControlModifyStateChange(cb, false, ReasonModified);
					}
					return true;
				}
			} else {
				if (Contains(cb)) {
					Remove(cb);

					if (m_mainForm != null) {
						m_mainForm.ControlModifyStateChange(cb, true, "");
					}
					return true;
				}
			}

			return false;
		}//AddOrRemoveFromCollectionAsAppropriate

	}//DirtyControls


	// error controls acts the same as dirty controls, it removes or adds pages that
	// contain errors that merit such actions
	internal class ErrorControls : ConfigUserControlCollection {

		/// <summary>
		/// Unlike DirtyControls, an invalid control notifies the main form on every check, even
		/// when it is already listed. The return value is true only when membership changed.
		/// </summary>
		public override bool AddOrRemoveFromCollectionAsAppropriate(IUserSettingControlCallback cb) {
			bool ReturnValue = SettingControlStaticHelpers.ReturnNonModifiedWithoutError(cb);
			bool TreeIndexChange = false;

			string ErrorReason = "";
			if (!ReturnValue && !cb.ValueIsValid(ref ErrorReason)) {
				if (!Contains(cb)) {
					Add(cb);
					TreeIndexChange = true;
				}
				
				if (m_mainForm != null) {
					m_mainForm.ControlErrorStateChange(cb);
				}

			} else {
				if (Contains(cb)) {
					Remove(cb);
					TreeIndexChange = true;

					if (m_mainForm != null) {
						m_mainForm.ControlErrorStateChange(cb);
					}

				}
			}

			return TreeIndexChange;
		}//AddOrRemovedFromCollectionAsAppropriate


	}//ErrorControls

}//PELMEDEX.ThinClient.Config.WinConfig
