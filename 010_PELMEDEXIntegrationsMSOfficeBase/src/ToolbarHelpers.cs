/*
 * Finds, and on request creates, Office command bars and their controls through the Disp_ wrapper
 * types, and collects buttons whose tags start with a given prefix. The button, combo box,
 * drop-down and popup getters all go through one GetControl, and the two command bar getters go
 * through GetCommandBar. Each getter reports through a ref flag whether it had to create the item.
 * CreateModeIfNotFound decides whether a missing item is added and whether it is hidden. Created
 * bars and popups get hidden marker buttons so that later tag lookups and later walks of a popup's
 * Controls succeed. Exceptions inside the lookup and collection methods are logged to the
 * OfficeBase trace topic and turned into null, partial or false results.
 */
using System;
using System.Collections;
using Microsoft.Office.Core;

namespace PELMEDEX.Integrations.MSOffice.Base
{
    /// <summary>
    /// Holds only static members and keeps no state between calls; callers pass in the CommandBars
    /// or Controls collection to work on.
    /// </summary>
    public class ToolbarHelpers
    {
        //****************************************************
        //  GENERAL TOOLBAR ENUMS/HELPER FUNCTIONS & DATA
        //****************************************************	
        //Used in functions that create the toolbar button in case the button doesn't
        //already exist to determine how to create it (if at all)
        //
        //Also see the helper function VisibleForCreateMode() to calculate the Visible
        //property when creating.
        public enum CreateModeIfNotFound
        {
            DO_NOT_CREATE = 0,       //Do not create the toolbar item if it isn't found.
            CREATE_DEFAULT,          //Create the item if it isn't found.  Visibility is default value as passed in.
            CREATE_NON_VISIBLE       //Create the item if it isn't found.  Visibility is set to false.  Useful for hidden toolbars
        }

        //Used in GetCommandBar() so routine know what to search by.
        public enum FindMode
        {
            /// <summary>
            /// In this mode GetCommandBar looks only at each bar's top-level controls for a button
            /// with the tag. When it creates a bar, it adds a hidden button carrying the tag so the
            /// same search finds that bar on a later call.
            /// </summary>
            IDENTIFIER_IS_COMMAND_BAR_CONTROL_TAG = 0,  //Command bar found by finding a command bar control with a tag equal to the find identifier passed into the call.
            IDENTIFIER_IS_COMMAND_BAR_NAME    //Command bar found by command bar name matched case insensitively to the find identifier passed into the call.  We don't use the Microsoft button type for this.
        }

        /// <summary>
        /// Maps a create mode to the Visible value for a new item. CREATE_NON_VISIBLE always gives
        /// false, while DO_NOT_CREATE and CREATE_DEFAULT pass DefaultVisible through, e.g.
        /// (CREATE_DEFAULT, true) gives true.
        /// </summary>
        public static bool VisibleForCreateMode( CreateModeIfNotFound CreateMode, bool DefaultVisible )
        {
            if ( CreateMode == CreateModeIfNotFound.CREATE_NON_VISIBLE )
                return false;
            return DefaultVisible;
        }

        public static Disp_CommandBar GetCommandBarByCommandBarName( Disp_CommandBars CmdBars, string CommandBarName, CreateModeIfNotFound CreateMode, bool Temporary, ref bool ToolbarCreated )
        {
            // The name serves both as the search key and as the name of any bar that gets created,
            // so a created bar is found by name on the next call.
            return GetCommandBar( CmdBars, FindMode.IDENTIFIER_IS_COMMAND_BAR_NAME, CommandBarName, CommandBarName, CreateMode, Temporary, ref ToolbarCreated );
        }

        public static Disp_CommandBar GetCommandBarByControlTag( Disp_CommandBars CmdBars, string ControlTag, string CommandBarName, CreateModeIfNotFound CreateMode, bool Temporary, ref bool ToolbarCreated )
        {
            // Searches by button tag but names a created bar CommandBarName; GetCommandBar then
            // plants a hidden button tagged ControlTag on that bar so this same call finds it
            // later.
            return GetCommandBar( CmdBars, FindMode.IDENTIFIER_IS_COMMAND_BAR_CONTROL_TAG, ControlTag, CommandBarName, CreateMode, Temporary, ref ToolbarCreated );
        }

        /// <summary>
        /// Walks a Controls collection and adds each button whose Tag starts with CtrlTagSubstring
        /// to FoundButtons; this is a prefix test, not a contains test. When Recurse is set it
        /// descends into popups whose tags do not match. Returns false if an exception escapes the
        /// walk or a nested call reports false, which also ends the loop at this level.
        /// </summary>
        public static bool GetButtonsForTagSubstringFromControls( Disp_CommandBarControls Ctrls, string CtrlTagSubstring, bool Recurse, ArrayList ExcludePopups, ref ArrayList FoundButtons)
        {
            bool ret = true;

            using (var scope = TraceTopics.OfficeBase.scope("GetButtonsForTagSubstringFromControls(CtrlTagSubstring={})", CtrlTagSubstring))
            {
                try
                {
                    // Because FoundButtons is passed by ref, the caller receives the list created
                    // here, and the recursive calls append to that same list.
                    if (FoundButtons == null)
                        FoundButtons = new ArrayList();

                    if (Ctrls != null)
                    {
                        int Cnt = Ctrls.Count;

                        // Office collections are 1-based, so indices run from 1 to Cnt; the ret
                        // test ends the walk once a nested call has failed.
                        for (int i = 1; i <= Cnt && ret != false; i++)
                        {
                            Disp_CommandBarControl Ctrl = Ctrls.Item(i);

                            // A control whose tag matches but is not a button, such as a matching
                            // popup, is neither collected nor searched, because the recursion only
                            // happens in the else branch.
                            if (Ctrl.Tag.StartsWith(CtrlTagSubstring) == true)
                            {
                                if (Ctrl is Disp_CommandBarButton)
                                {
                                    string CtrlTag = Ctrl.Tag;
                                    bool Found = false;
                                    // A button whose exact tag is already collected is skipped, so
                                    // a tag seen on two bars yields one entry: with prefix "X_"
                                    // and tags "X_A", "X_A", "X_B", two buttons are collected.
                                    // Each match costs a linear scan of the list.
                                    for (int FoundIndex = 0; FoundIndex < FoundButtons.Count; FoundIndex++)
                                    {
                                        if ((FoundButtons[FoundIndex] as Disp_CommandBarButton).Tag == CtrlTag)
                                        {
                                            Found = true;
                                            break;
                                        }
                                    }
                                    if (!Found)
                                        FoundButtons.Add(Ctrl);
                                }
                            }
                            else // !Ctrl.Tag.StartsWith( CtrlTagSubstring )
                            {
                                // A popup whose Tag is in ExcludePopups is skipped along with
                                // everything under it; a null ExcludePopups excludes nothing.
                                if (Recurse == true && Ctrl is Disp_CommandBarPopup)
                                {
                                    if (ExcludePopups == null || !ExcludePopups.Contains(Ctrl.Tag))
                                    {
                                        // An exception from the nested walk, e.g. reading Controls
                                        // of a popup with no loaded children, is caught here. That
                                        // popup is skipped, its siblings are still scanned, and
                                        // ret keeps its value.
                                        try
                                        {
                                            ret = GetButtonsForTagSubstringFromControls(((Disp_CommandBarPopup)Ctrl).Controls, CtrlTagSubstring, Recurse, ExcludePopups, ref FoundButtons);
                                        }
                                        catch
                                        {
                                            TraceTopics.OfficeBase.verbose("Skipping control '{}' because it appears it has no controls in its Controls collection.", Ctrl.Caption);
                                        }
                                    }
                                }

                            } // !Ctrl.Tag.StartsWith( CtrlTagSubstring )
                        } //end for
                    } //end if Ctrls!=null
                }
                catch (System.Exception e)
                {
                    // Any other failure, including a Tag that cannot be read, ends the walk with
                    // false; buttons already collected stay in FoundButtons.
                    TraceTopics.OfficeBase.exception(e, "Exception caught in GetButtonsForTagSubstringFromControls");
                    ret = false;
                }
            } //using TraceScope
            return ret;
        }
 
        /// <summary>
        /// Runs the controls walk on a single bar. Returns false only if creating the list or
        /// reading CmdBar.Controls throws. The controls walk's own result is not passed on, so a
        /// failure inside it still yields true here. A null bar leaves FoundButtons empty or
        /// unchanged.
        /// </summary>
        public static bool GetButtonsForTagSubstringFromCommandBar( Disp_CommandBar CmdBar, string CtrlTagSubstring, bool Recurse, ArrayList ExcludePopups, ref ArrayList FoundButtons)
        {
            bool ret = true;

            using ( var scope = TraceTopics.OfficeBase.scope("GetButtonsForTagSubstringFromCommandBar(CtrlTagSubstring={})", CtrlTagSubstring))
            {
                try
                {
                    if (FoundButtons == null)
                        FoundButtons = new ArrayList();

                    if (CmdBar != null)
                    {
                        Disp_CommandBarControls CmdBarCtrls = CmdBar.Controls;

                        GetButtonsForTagSubstringFromControls(CmdBarCtrls, CtrlTagSubstring, Recurse, ExcludePopups, ref FoundButtons);
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.OfficeBase.exception(e, "Exception caught in GetButtonsForTagSubstringFromCommandBar");
                    ret = false;
                }
            }

            return ret;
        }


        /// <summary>
        /// Runs the per-bar walk over every command bar and merges the results into one list with
        /// duplicate tags dropped. A null or empty prefix, or a null CmdBars, only logs a warning
        /// and returns true. Despite the warning text, a list passed in keeps whatever it already
        /// held.
        /// </summary>
        public static bool GetButtonsForTagSubstringFromCommandBars(Disp_CommandBars CmdBars, string CtrlTagSubstring, bool Recurse, ArrayList ExcludePopups, ref ArrayList FoundButtons)
        {
            bool ret = true;

            using (var scope = TraceTopics.OfficeBase.scope("GetButtonsForTagSubstringFromCommandBars(CtrlTagSubstring={})", CtrlTagSubstring))
            {

                try
                {
                    if (FoundButtons == null)
                        FoundButtons = new ArrayList();

                    if ((CtrlTagSubstring == null) || (CtrlTagSubstring.Length == 0))
                    {
                        TraceTopics.OfficeBase.warning("Control tag is blank.  Nothing to do.  Returning empty ArrayList.");
                    }
                    else
                    {
                        if (CmdBars == null)
                        {
                            TraceTopics.OfficeBase.warning("No command bars pointer was passed in.  Nothing to do.  Returning empty ArrayList.");
                        }
                        else
                        {
                            // Count is read again on each pass. Per-bar results are ignored, so
                            // one bar's failure does not stop the remaining bars.
                            for (int CmdBarIndex = 1; CmdBarIndex <= CmdBars.Count; CmdBarIndex++)
                            {
                                GetButtonsForTagSubstringFromCommandBar(CmdBars.Item(CmdBarIndex), CtrlTagSubstring, Recurse, ExcludePopups, ref FoundButtons);
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    TraceTopics.OfficeBase.exception(e, "Exception caught in GetButtonsForTagSubstringFromCommandBars");
                    ret = false;
                }
            }
            return ret;
        }

        // This function 1st checks the passed in FindIdentifier to see if it finds the command bar in the given Office application.
        // In the parameter ToolbarCreated, we will indicate true if we had to create the toolbar.
        public static Disp_CommandBar GetCommandBar( Disp_CommandBars CmdBars, FindMode Mode, string FindIdentifier, string CommandBarName, CreateModeIfNotFound CreateMode, bool Temporary, ref bool ToolbarCreated )
        {
            Disp_CommandBar ret = null;

            using (var scope = TraceTopics.OfficeBase.scope("GetCommandBar(FindMode={}, FindIdentifier='{}', CommandBarName='{}', CreateMode={}, Temporary={}", Mode, FindIdentifier, CommandBarName, CreateMode, Temporary))
            {
                try
                {
                    // Initialize our out parameters.
                    ToolbarCreated = false;

                    // With a null or empty identifier the search is skipped and the method goes
                    // straight to the create decision.
                    if ((FindIdentifier != null) && (FindIdentifier.Length > 0))
                    {
                        int CurrentCommandBarControlCount = CmdBars.Count; 

                        for (int CurrentCommandBarControl = 1; CurrentCommandBarControl <= CurrentCommandBarControlCount; CurrentCommandBarControl++)
                        {
                            // ret holds each bar as it is tested. If the loop finds nothing, ret
                            // still holds the last bar, which is why both branches below overwrite
                            // it.
                            ret = CmdBars.Item(CurrentCommandBarControl);

                            switch (Mode)
                            {
                                case FindMode.IDENTIFIER_IS_COMMAND_BAR_CONTROL_TAG:
                                    // The final false limits FindControl to this bar's top-level
                                    // controls, so a tagged button nested in a popup does not
                                    // identify the bar. goto Done leaves the try and using blocks,
                                    // so the trace scope is still disposed.
                                    if (ret.FindControl(MsoControlType.msoControlButton, OfficeBase.omissing, FindIdentifier, OfficeBase.omissing, (false)) != null)
                                    {
                                        TraceTopics.OfficeBase.note("Found toolbar '{}' with control identifier of '{}'", ret.Name, FindIdentifier);
                                        goto Done;
                                    }
                                    break;
                                case FindMode.IDENTIFIER_IS_COMMAND_BAR_NAME:
                                    // Names are compared ignoring case, so "MyBar" matches an
                                    // identifier of "MYBAR"; the first matching bar in collection
                                    // order wins.
                                    if (String.Compare(ret.Name, FindIdentifier, ignoreCase: true) == 0)
                                    {
                                        TraceTopics.OfficeBase.note("Found toolbar '{}' with command bar name of '{}'", ret.Name, FindIdentifier);
                                        goto Done;
                                    }
                                    break;
                            }
                        }
                    }

                    if (CreateMode != CreateModeIfNotFound.DO_NOT_CREATE)
                    {
                        TraceTopics.OfficeBase.note("Caller wants us to create the command bar with name of '{}'", CommandBarName);

                        // The bar is docked at the top, and Temporary is passed to Add unchanged.
                        ret = CmdBars.Add(CommandBarName, MsoBarPosition.msoBarTop, OfficeBase.omissing, Temporary);
                        ToolbarCreated = true;
                        // VisibleForCreateMode is given a default of false here, so under either
                        // create mode the new bar starts out hidden.
                        ret.Visible = VisibleForCreateMode(CreateMode, false);

                        // Our workaround is that we invisibly add a button with a tag to the command bar with the cmd bar name as it's tag so that we have some hope of finding it.
                        if ((Mode == FindMode.IDENTIFIER_IS_COMMAND_BAR_CONTROL_TAG) && (FindIdentifier != null) && (FindIdentifier.Length > 0))
                        {
                            TraceTopics.OfficeBase.note("Creating non-visible button with tag identifier of '{}'", FindIdentifier);

                            // The marker button has no caption, zero width, and is disabled and
                            // hidden, but its Tag is FindIdentifier, so the tag-mode search above
                            // matches this bar on a later call.
                            var fakeCommandBarButton = ret.Controls.Add(MsoControlType.msoControlButton, OfficeBase.omissing, OfficeBase.omissing, OfficeBase.omissing, false);
                            fakeCommandBarButton.Tag = FindIdentifier;
                            fakeCommandBarButton.Width = 0;
                            fakeCommandBarButton.Enabled = false;
                            fakeCommandBarButton.Visible = false;
                            fakeCommandBarButton.Caption = "";
                        }
                    }
                    else
                    {
                        ret = null;
                        TraceTopics.OfficeBase.note("Command bar '{}' not found.  Not creating because CreateMode was set so we shouldn't create the command bar.", CommandBarName);
                    }
                }
                catch (System.Exception e)
                {
                    TraceTopics.OfficeBase.exception(e, "Exception caught getting Office command bar.");
                    // If the bar was already added before the exception, it is still returned,
                    // possibly only partly set up, and ToolbarCreated stays true; otherwise the
                    // caller gets null.
                    if (!ToolbarCreated)
                        ret = null;
                }
            }

        Done:
            return ret;
        }


        /// <summary>
        /// Asks GetControl for a button and casts the result. It takes a controls collection, so it
        /// can add to a popup's Controls as well as to a bar's. The error is logged only when
        /// creation was allowed and the result is still null.
        /// </summary>
        public static Disp_CommandBarButton GetButton( Disp_CommandBars CmdBarsToSearch, Disp_CommandBarControls ControlsToAddTo, string ButtonCaption, string ButtonTag, bool Temporary, CreateModeIfNotFound CreateMode, ref bool ControlCreated )
        {
            Disp_CommandBarButton ret = (Disp_CommandBarButton)GetControl( CmdBarsToSearch, MsoControlType.msoControlButton, ControlsToAddTo, ButtonCaption, ButtonTag, Temporary, CreateMode, ref ControlCreated  );
            if ((ret == null) && (CreateMode != CreateModeIfNotFound.DO_NOT_CREATE))
            {
                TraceTopics.OfficeBase.error("Unable to create the command bar button '{}'", ButtonCaption);
            }
            return ret;
        }

        /// <summary>
        /// Takes a bar rather than a collection. CommandBarToAddTo.Controls is read before
        /// GetControl runs, so a null bar throws here instead of being logged and turned into null.
        /// </summary>
        public static Disp_CommandBarComboBox GetComboBox( Disp_CommandBars CmdBarsToSearch, Disp_CommandBar CommandBarToAddTo, string ComboBoxCaption, string ComboBoxTag, bool Temporary, CreateModeIfNotFound CreateMode, ref bool ControlCreated )
        {
            Disp_CommandBarComboBox ret = (Disp_CommandBarComboBox)GetControl( CmdBarsToSearch, MsoControlType.msoControlComboBox, CommandBarToAddTo.Controls, ComboBoxCaption, ComboBoxTag, Temporary, CreateMode, ref ControlCreated  );
            if ((ret == null) && (CreateMode != CreateModeIfNotFound.DO_NOT_CREATE))
            {
                TraceTopics.OfficeBase.error("Unable to create the command bar combo box '{}'", ComboBoxCaption);
            }
            return ret;
        }

        /// <summary>
        /// Requests msoControlDropdown, the same type GetDropDownList requests, so both return the
        /// same kind of control for a given tag; only the logged text differs.
        /// </summary>
        public static Disp_CommandBarComboBox GetListBox( Disp_CommandBars CmdBarsToSearch, Disp_CommandBar CommandBarToAddTo, string ComboBoxCaption, string ComboBoxTag, bool Temporary, CreateModeIfNotFound CreateMode, ref bool ControlCreated )
        {
            Disp_CommandBarComboBox ret = (Disp_CommandBarComboBox)GetControl( CmdBarsToSearch, MsoControlType.msoControlDropdown, CommandBarToAddTo.Controls, ComboBoxCaption, ComboBoxTag, Temporary, CreateMode, ref ControlCreated  );
            if ((ret == null) && (CreateMode != CreateModeIfNotFound.DO_NOT_CREATE))
            {
                TraceTopics.OfficeBase.error("Unable to create the command bar combo box '{}'", ComboBoxCaption);
            }
            return ret;
        }

        public static Disp_CommandBarComboBox GetDropDownList( Disp_CommandBars CmdBarsToSearch, Disp_CommandBar CommandBarToAddTo, string DropDownCaption, string DropDownTag, bool Temporary, CreateModeIfNotFound CreateMode, ref bool ControlCreated )
        {
            Disp_CommandBarComboBox ret = (Disp_CommandBarComboBox)GetControl( CmdBarsToSearch, MsoControlType.msoControlDropdown, CommandBarToAddTo.Controls, DropDownCaption, DropDownTag, Temporary, CreateMode, ref ControlCreated  );
            if ((ret == null) && (CreateMode != CreateModeIfNotFound.DO_NOT_CREATE))
            {
                TraceTopics.OfficeBase.error("Unable to create the command bar dropdown list '{}'", DropDownCaption);
            }
            return ret;
        }

        /// <summary>
        /// A popup that GetControl creates or rebuilds receives a hidden placeholder button, so its
        /// Controls collection is not empty.
        /// </summary>
        public static Disp_CommandBarPopup GetPopup( Disp_CommandBars CmdBarsToSearch, Disp_CommandBarControls CommandBarControlsToAddTo, string PopupCaption, string PopupTag, bool Temporary, CreateModeIfNotFound CreateMode, ref bool ControlCreated )
        {
            Disp_CommandBarPopup ret = (Disp_CommandBarPopup)GetControl( CmdBarsToSearch, MsoControlType.msoControlPopup, CommandBarControlsToAddTo, PopupCaption, PopupTag, Temporary, CreateMode, ref ControlCreated  );
            if ((ret == null) && (CreateMode != CreateModeIfNotFound.DO_NOT_CREATE))
            {
                TraceTopics.OfficeBase.error("Unable to create the command bar popup '{}'", PopupCaption);
            }
            return ret;
        }

        public static Disp_CommandBarControl GetControl( Disp_CommandBars CmdBarsToSearch, MsoControlType CtrlType, Disp_CommandBar CommandBarToAddTo, string CtrlCaption, string CtrlTag, bool Temporary, CreateModeIfNotFound CreateMode, ref bool ControlCreated )
        {
            // Passes the bar's Controls on to the main overload, which again requires a non-null
            // bar.
            return GetControl( CmdBarsToSearch, CtrlType, CommandBarToAddTo.Controls, CtrlCaption, CtrlTag, Temporary, CreateMode, ref ControlCreated );
        }

        /// <summary>
        /// Looks for a control of CtrlType tagged CtrlTag across all bars. If none exists and
        /// CreateMode allows it, adds one at the end of CommandBarControlsToAddTo. A found popup
        /// whose Controls can no longer be read is rebuilt in place. ControlCreated is set only on
        /// the plain add path, not when a popup is rebuilt. On an exception, whatever ret holds at
        /// that moment is returned.
        /// </summary>
        public static Disp_CommandBarControl GetControl( Disp_CommandBars CmdBarsToSearch, MsoControlType CtrlType, Disp_CommandBarControls CommandBarControlsToAddTo, string CtrlCaption, string CtrlTag, bool Temporary, CreateModeIfNotFound CreateMode, ref bool ControlCreated )
        {
            Disp_CommandBarControl ret = null;

            using (var scope = TraceTopics.OfficeBase.scope("GetControl"))
            {
                try
                {
                    // Initialize our out parameters.
                    ControlCreated = false;

                    // A null CmdBarsToSearch skips the lookup, so the call can only create.
                    if (CmdBarsToSearch != null)
                    {
                        // Check to see if the control already exists...
                        ret = CmdBarsToSearch.FindControl(CtrlType, OfficeBase.omissing, CtrlTag, OfficeBase.omissing);

                        if (ret is Disp_CommandBarPopup)
                        {

                            bool CommandBarNoLongerExists = false;
                            try
                            {
                                // Reading Controls serves only as a probe: if it throws, the popup
                                // is treated as stale and replaced below.
                                var childControls = (ret as Disp_CommandBarPopup).Controls;
                            }
                            catch
                            {
                                CommandBarNoLongerExists = true;
                            }

                            if (CommandBarNoLongerExists)
                            {
                                // The stale popup is located again bar by bar with a non-recursive
                                // FindControl. That identifies the bar holding it directly, which
                                // supplies the collection and Index needed to place a new popup in
                                // the same spot.
                                for (int CommandBarIndex = 1; CommandBarIndex <= CmdBarsToSearch.Count; CommandBarIndex++)
                                {
                                    Disp_CommandBar PopupCommandBar = CmdBarsToSearch.Item(CommandBarIndex);

                                    Disp_CommandBarPopup foundPopupControl = PopupCommandBar.FindControl(CtrlType, OfficeBase.omissing, CtrlTag, OfficeBase.omissing, false) as Disp_CommandBarPopup;

                                    if (foundPopupControl != null)
                                    {
                                        // After this the old popup no longer carries CtrlTag, so
                                        // only the replacement does once its Tag is set.
                                        foundPopupControl.Tag = foundPopupControl.Tag + "_BYEBYE_";

                                        Disp_CommandBarControls popupCommandBarControls = PopupCommandBar.Controls;

                                        // Passing the old Index as the position puts the new popup
                                        // where the old one was. Visible, Width, BeginGroup,
                                        // TooltipText and Enabled are copied across, while the
                                        // caption comes from CtrlCaption.
                                        ret = popupCommandBarControls.Add(CtrlType, OfficeBase.omissing, OfficeBase.omissing, foundPopupControl.Index, Temporary);
                                        ret.Visible = foundPopupControl.Visible;
                                        ret.Width = foundPopupControl.Width;
                                        ret.Caption = CtrlCaption;
                                        ret.BeginGroup = foundPopupControl.BeginGroup;
                                        ret.TooltipText = foundPopupControl.TooltipText;
                                        foundPopupControl.BeginGroup = false;//Removing a control appears to clear this, so set this last.  Then Removing it will leave this intact on the control that we are removing...
                                        ret.Enabled = foundPopupControl.Enabled;
                                        ret.Tag = CtrlTag;

                                        // The old popup is deleted and its wrapper disposed only
                                        // after everything needed from it has been copied.
                                        foundPopupControl.Delete();
                                        foundPopupControl.Dispose();

                                        // The hidden placeholder gets a GUID-based tag that is
                                        // unique per call, so the new popup's Controls is not
                                        // empty; ControlCreated stays false on this path.
                                        var fakeCommandBarButton = (ret as Disp_CommandBarPopup).Controls.AddButton(OfficeBase.omissing, OfficeBase.omissing, OfficeBase.omissing, Temporary);
                                        fakeCommandBarButton.Tag = "I3_CONTROLS_WORKAROUND_" + Guid.NewGuid().ToString();
                                        fakeCommandBarButton.Visible = false;
                                        goto Done;
                                    }
                                } // for loop processing all cmd bars
                            } // if CommandBarNoLongerExists
                        } // if popupbutton

                        // Reached with a live control, or with a stale popup that no bar's
                        // top-level controls yielded; that popup is then returned unchanged.
                        if (ret != null) //invalid popups have possibility of being returned as nonnull with the contents blown away
                            goto Done;

                    } // cmdbersToSearch!=null

                    if (CreateMode != CreateModeIfNotFound.DO_NOT_CREATE)
                    {
                        if (CommandBarControlsToAddTo != null)
                        {
                            TraceTopics.OfficeBase.note("Control not found.  Attempting to create '{}'.", CtrlCaption);

                            // The new control goes at the end of the collection, and Temporary is
                            // passed through.
                            ret = CommandBarControlsToAddTo.Add(CtrlType, OfficeBase.omissing, OfficeBase.omissing, OfficeBase.omissing, Temporary);
                            if (ret != null)
                            {
                                ControlCreated = true;
                                // Caption and Tag are set right after Add. Under CREATE_DEFAULT,
                                // Visible keeps the value it had after Add.
                                ret.Caption = CtrlCaption;
                                ret.Tag = CtrlTag;

                                // If we want to make it non-visible..
                                if (CreateMode == CreateModeIfNotFound.CREATE_NON_VISIBLE)
                                    ret.Visible = false;

                                // Add a workaround for a .NET bug where trying to access the controls collection when we have a popup that was not loaded when an add in starts
                                // GetButtonsForTagSubStringFromCommandBar() Was leading to a crash on trying to access the controls of the popup when it hadn't been instantiated.
                                var popup = ret as Disp_CommandBarPopup;
                                // New popups get the same hidden GUID-tagged placeholder as
                                // rebuilt ones.
                                if (popup != null)
                                {
                                    var fakeCommandBarButton = popup.Controls.AddButton(OfficeBase.omissing, OfficeBase.omissing, OfficeBase.omissing, Temporary);
                                    fakeCommandBarButton.Tag = "I3_CONTROLS_WORKAROUND_" + Guid.NewGuid().ToString();
                                    fakeCommandBarButton.Visible = false;
                                }
                            }
                            else if (CreateMode != CreateModeIfNotFound.DO_NOT_CREATE)
                            {
                                // Logged when Add returned null instead of throwing; ret stays
                                // null and ControlCreated stays false.
                                TraceTopics.OfficeBase.error("Unable to create the command bar control '{}'", CtrlCaption);
                            }
                        }
                        else
                        {
                            // Creation was allowed but there is no collection to add to, so null
                            // is returned.
                            TraceTopics.OfficeBase.note("Not creating control because no controls collection passed in.");
                        }
                    }
                    else
                    {
                        ret = null;
                        TraceTopics.OfficeBase.note("Control '{}' not found.  Not creating.  Caller requested we don't create it if not found.", CtrlCaption);
                    }
                }
                catch (System.Exception e)
                {
                    // Unlike GetCommandBar, ret is not cleared here. A control added before the
                    // failure is returned, possibly half configured, with ControlCreated already
                    // true if Add succeeded.
                    TraceTopics.OfficeBase.exception(e, "Exception caught getting Office command bar button.");
                }
            }
        Done:
            return ret;
        }
    }

}
