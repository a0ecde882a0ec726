using System;

using Ninject;
using Ninject.Core;

// libs
using System.Windows.Forms; using PELMEDEX.Interop.Windows;

// Appcore
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Common;

// Interactions
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.Windows.Forms.SpellCheck;
using PELMEDEX.Windows.Forms.SpellCheck.Dictionary;

using System.Diagnostics;

using System.Drawing;
using PELMEDEX.Windows.Forms;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using System.ComponentModel;

namespace PELMEDEX.ThinClient.Interactions {
	/// <summary>
	/// Plain-text rich edit control with spell checking and text drag and drop, used for e-mail bodies.
	/// </summary>
	public class RTFTextControl : UserControl, IEmailTextControl {

        #region RTFTextControl :: SpellCheckMenuItem :: for DesignMode
        /// <summary>
        /// Even though this SpellCheckMenuItem is exposed as a property, in Designer, the designer will
        /// fail to initialize properly because of the intialization of the SpellCheckMenuItem in the
        /// designer's was fairly complicated and crucial.  Therefore we use the [Browseable(false)] attribute
        /// to resolve this conflict.
        /// </summary>
        [Browsable(false)]
        public ToolStripMenuItem SpellCheckMenuItem {
            get {
                return _SpellCheckMenuItem;
            }
        }

        readonly ToolStripMenuItem _SpellCheckMenuItem = new ToolStripMenuItem();
        #endregion


		#region RTFTextControl :: Constructors

		/// <summary>
		/// Plain-text e-mail body editor: spell checking starts at run time, and text can be
		/// dragged in as plain text.
		/// </summary>
		public RTFTextControl() {
			InitializeComponent();

			//intialize the _rtbContents properties
			_rtbContents.AllowDrop = true;
			_rtbContents.DragDrop += new DragEventHandler(_rtbContents_DragDrop);
			// Must follow InitializeComponent so the handle exists; switching to plain text also
			// clears the content.
			SetPlainTextMode();

            // we need to make sure the ContextMenu exists before the user right clicks on the rtb.
            _rtbContents.ContextMenuStrip = new SpellinContextMenuStrip(_rtbContents);
            _rtbContents.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
            

            // Spell checking is skipped in the designer, where the engine would not be available.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime) {
                _rtbContents.StartChecking();
            }            
		}

        // _rtbContents itself is disposed of along with the child controls
        protected override void Dispose( bool disposing )
        {
            // StopChecking runs before the child controls, including _rtbContents, are disposed.
            if( disposing && (components != null) )
            {
                // stop spell checking the richTextBox
                if (!IsDisposed && _rtbContents != null) {
                    _rtbContents.StopChecking();
                }
                    
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        public Control TextControl {
            get {
                return _rtbContents;
            }
        }
        #endregion

		#region RTFTextControl :: Body

		/// <summary>
		/// Gets or sets the text of the control.  Only raw text is allowed - no RTF control codes
		/// 
		/// Set:
		///  Clears the content of the RichEditBox control and replaces it with the specified text.
		///  
		/// Get:
		///  The text displayed in the control
		/// </summary>
		[Browsable(false)]
		public string Body
		{
			// Replaces all content at once, which raises TextChanged and so TextModified.
			set { _rtbContents.Text = value; }
			get { return _rtbContents.Text; }
		}
		#endregion

	

		#region RTFTextControl :: Insert text

		/// <summary>
		/// replaceLineBreaks is ignored.
		/// </summary>
		public void InsertText(string insertText, bool selectInsertText, bool replaceLineBreaks) {
			InsertText(insertText, selectInsertText);
		}

		public void InsertText(string insertText, bool selectInsertText) {
			try {
				if (string.IsNullOrEmpty(insertText)) {
					TraceTopics.Interactions.note("RTFTextControl.InsertText - insertText param is null or empty; nothing to insert");
					return;
				}

				string body = _rtbContents.Text;
				// Inserts after the current selection rather than replacing it.
				int insertIndex = _rtbContents.SelectionStart + _rtbContents.SelectionLength;
				TraceTopics.Interactions.note("RTFTextControl.InsertText - inserting text [{}] into _rtbContents at index={}", insertText, insertIndex);
				body = body.Insert(insertIndex, insertText);
				// Setting the whole Text rebuilds the content and resets the selection, so undo
				// history and caret are lost.
				_rtbContents.Text = body;

				if (selectInsertText) {
					_rtbContents.Select(insertIndex, insertText.Length);
				}
			} catch (Exception ex) {
				TraceTopics.Interactions.exception(ex);
			}
		}

		#endregion

	
		#region RTFTextControl :: Text modified

		public event EventHandler TextModified {
			add {
				// Locks on this; the matching invocation reads a snapshot of the delegate.
				lock(this){ _TextModified += value; }
			}

			remove {
				lock(this){ _TextModified -= value; }
			}
		}
		
		private void OnTextModified() {
			using (TraceTopics.Interactions.scope()) {
				try {
					EventHandler m = _TextModified;
					if (m!=null) {
						TraceTopics.Interactions.note("Calling event handler");
						// Each handler is called on its own so that one throwing handler does not
						// stop the rest.
						Delegate[] targets = m.GetInvocationList();
						foreach (EventHandler target in targets) {
							try { 
								target(this, new EventArgs()); 
							} catch (Exception ex) { 
								TraceTopics.Interactions.exception(ex, "Ignoring exception in event handler.");
							}
						}
					} else {
						TraceTopics.Interactions.note("Event handler was not set by anything");
					}
				} catch (Exception ex) {
					TraceTopics.Interactions.exception(ex, "Problem raising TextcHanged event");
				}
			}
		}

		private EventHandler _TextModified;
		#endregion

		
		#region RTFTextControl :: Misc. helper methods

		public void SetFocus() {
			_rtbContents.Focus();
			_rtbContents.SelectionStart = 0;
		}


        public void HandleSpellCheckReplace(SpellCheckActionArgs args) {
            using (TraceTopics.Interactions.scope()) {
                try {

                    if (args == null) {
                        TraceTopics.Interactions.status("args==null; cannot process spellCheck action");
                        return;
                    }

                    if (args.CheckedWord == null) {
                        TraceTopics.Interactions.status("args.CheckedWord==null; cannot process spellCheck action");
                        return;
                    }
                    if (args.MispelledSuggestionWord != null) {
                        TraceTopics.Interactions.note("have MispelledSuggestion");
                        // The suggestion's own word range wins over the checked word's range when
                        // it is present.
                        _rtbContents.Select(args.MispelledSuggestionWord.iWordStart, args.MispelledSuggestionWord.iWordLen);
                        _rtbContents.ReplaceSel(args.Suggestion);
                    } else {
                        _rtbContents.Select(args.CheckedWord.MispelledWord.iWordStart, args.CheckedWord.MispelledWord.iWordLen);
                        _rtbContents.ReplaceSel(args.Suggestion);
                    }
                }
                catch( Exception e ) {
                    TraceTopics.Interactions.exception(e, "canceling the replace action");
                    // On failure the caller is told to cancel; if args itself were null this line
                    // would not be reached because of the early return.
                    args.Cancel = true;
                }
            }
        }

        
		private void SetPlainTextMode() {
			try {
				Win32.SendMessage(this._rtbContents.Handle, (int)Win32.WindowsMessages.WM_SETTEXT, 0, "");
				//Define how the text should be inserted
				Win32.SendMessage(this._rtbContents.Handle, Win32.EM_SETTEXTMODE, (int)Win32.RichTextBoxConstants.TM_PLAINTEXT, 0);
			} catch(Exception ex) {
                TraceTopics.Interactions.exception(ex);
			}
		}

        void ContextMenuStrip_Opening(object sender, CancelEventArgs e) {
            InitializeSpellCheckMenuItem();
        }

        private void InitializeSpellCheckMenuItem() {
            try {
                // Done lazily on the first menu opening; the flag makes sure the item is added
                // only once.
                if (!_SpellCheckMenuAdded) {


                    ISpellChecker spellCheckAdapter = SpellcheckEngineFactory.Create(ServiceLocator.Current.GetInstance<IApplicationConfiguration>().InstallDirectory);
                    // If the engine is unavailable the flag stays false, so the check runs again
                    // on every opening.
                    if (spellCheckAdapter.IsAvailable) {
                        _SpellCheckMenuItem.Text = Localization.LoadString("INTERACTION_ACTION_SPELL_CHECK_LONG");
                        _SpellCheckMenuItem.ToolTipText = Localization.LoadString("INTERACTION_ACTION_SPELL_CHECK_TOOLTIP");
                        _SpellCheckMenuItem.Image = ActionIcons.GetImage(eActnType.eSpellCheck, eActnSize.e16);

                        // if last item in menu isn't separator, add one before add menu option
                        if (_rtbContents.ContextMenuStrip.Items.Count > 0 &&
                            !(_rtbContents.ContextMenuStrip.Items[_rtbContents.ContextMenuStrip.Items.Count - 1] is ToolStripSeparator)) {
                            _rtbContents.ContextMenuStrip.Items.Add( new ToolStripSeparator() );
                        }
                        
                        // add this.spellcheckmenuitem to rtb's context menu
                        _rtbContents.ContextMenuStrip.Items.Add(_SpellCheckMenuItem);
                       
                        _SpellCheckMenuAdded = true;
                    }
                    else {
                        TraceTopics.Interactions.note("RTFTextControl.InitializeSpellcheckMenuItem - spellcheck not available; context menu item not added");
                        return;
                    }                    
                }
            } catch( Exception e ) {
                TraceTopics.Interactions.exception( e );
                // Don't count on marking this until we have make sure it's been added!
                _SpellCheckMenuAdded = false;
            }
        }

		private void _rtbContents_TextChanged(object sender, System.EventArgs e) {
			OnTextModified();
		}

        private bool _SpellCheckMenuAdded;

		#endregion

        #region RTFTextControl :: DragDrop Support
        private void _rtbContents_DragDrop(object sender, DragEventArgs e) {// Supports drag and drop of text into Email.
            using(TraceTopics.Interactions.scope()) { 
                try {
                    // Only text drops onto the spell-checking box are handled; other data falls
                    // back to the default handling.
                    if(sender is SpellinRichTextBoxEx && VerifyValidText(e)) {// Ensure the control that called this event is our rtf.
                        string dropText = (string)e.Data.GetData(typeof(string));
                        if(!string.IsNullOrEmpty(dropText)) {// Ensure we have text to paste.
                            try {
                                string strBody = _rtbContents.Text;
                                Point iP = _rtbContents.PointToClient(new Point(e.X, e.Y));// Determine the character under where the text is being dropped.
                                // A drop past the end of the text maps to the nearest character,
                                // so the index stays within Insert's range.
                                int charIndex = _rtbContents.CharFromPos(iP.X, iP.Y);// get the character index in the rtf.
                                TraceTopics.Interactions.verbose("Inserting dropText as text at char index {}", charIndex);
                                strBody = strBody.Insert(charIndex, dropText);// Insert the dragged text, as text, into the rtf subject.
                                _rtbContents.Text = strBody;// Set the rtf's text as modified.
                                _rtbContents.Select(charIndex, dropText.Length);// Select the inserted text for copy/paste.

                                // Effect None after inserting by hand, so the control's own drop
                                // handling does not insert the text a second time.
                                e.Effect = DragDropEffects.None;// Set the effect to none.
                            }
                            catch(Exception ex) {// Something went very wrong. Trace and move on.
                                TraceTopics.Interactions.exception(ex, "Error dropping text onto email rtfTextControl");
                            }
                        }
                    }
                }
                catch(Exception ex) {// Trace and move on.
                    TraceTopics.Interactions.exception(ex);
                }
            }
        }

        private bool VerifyValidText(DragEventArgs e) {// validate the dragged data is text.
            try {
                // Accepts any of the three text formats; the drop itself reads the data as
                // typeof(string).
                if(e.Data.GetDataPresent(DataFormats.UnicodeText) || e.Data.GetDataPresent(DataFormats.Text) || e.Data.GetDataPresent(DataFormats.StringFormat)) {// If the drag data is text, signal we have a valid drop.
                    e.Effect = DragDropEffects.Copy;
                    return true;
                }
            }
            catch(Exception ex) {// Session has been logged-out/application closed. Do nothing but trace.
                TraceTopics.Interactions.exception(ex, "RTFTextControl.VerifyValidText");
            }
            return false;
        }
        #endregion

        #region RTFTextControl :: Component Designer generated code

        private System.ComponentModel.IContainer components;
        private SpellinRichTextBoxEx _rtbContents;

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RTFTextControl));
            this._rtbContents = new SpellinRichTextBoxEx();
            this.SuspendLayout();
            // 
            // _rtbContents
            // 
            this._rtbContents.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this._rtbContents, "_rtbContents");
            this._rtbContents.EventMask = 79626255;
            this._rtbContents.HideSelection = false;
            this._rtbContents.Name = "_rtbContents";
            this._rtbContents.TextChanged += new System.EventHandler(this._rtbContents_TextChanged);
            // 
            // RTFTextControl
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._rtbContents);
            this.Name = "RTFTextControl";
            this.ResumeLayout(false);
        }

        #endregion

        #region IEmailTextControl Members

        bool IEmailTextControl.Enabled {
            get {
                return this.Enabled;
            }
            set {
                this.Enabled = value;
            }
        }

        #endregion
    }
}
