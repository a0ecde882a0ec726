/*
 * Paints the background of split buttons on an UltraDropDownButton as a theme toolbar button while
 * they are idle. GetPhasesToFilter chooses the two split-button element types for the
 * before-back-color phase. DrawElement then either draws the toolbar button and returns true,
 * which replaces the normal background, or returns false so the default drawing runs.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.Misc;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
	/// <summary>
	/// Handles drawing of buttons like <see cref="UltraDropDownButton"/>
	/// </summary>
	class DropdownButtonDrawFilter : IUIElementDrawFilter
	{
		/// <see cref="IUIElementDrawFilter"/>
		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			if (drawParams.Element is SplitButtonUIElement || drawParams.Element is SplitButtonDropDownUIElement)
				return DrawPhase.BeforeDrawBackColor;

			return DrawPhase.None;
		}

		/// <see cref="IUIElementDrawFilter"/>
		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			if (drawPhase == DrawPhase.BeforeDrawBackColor)
			{
				ButtonUIElementBase button = drawParams.Element as ButtonUIElementBase;
				if (button != null)
				{
					UltraDropDownButton mainButton = drawParams.ControlElement.Control as UltraDropDownButton;

					UIElementButtonState buttonState = button.ButtonState;

					bool combined = mainButton.Style == SplitButtonDisplayStyle.Combined;

					// A button that is hovered, or whose dropdown is open, keeps its default
					// drawing.
					if (!mainButton.IsDroppedDown && !button.IsMouseOver)
					{
						bool shouldDraw = true;

						if (combined)
						{
							// In Combined style the two halves look like one button, so the other
							// half is found under the same parent and its pressed state is checked
							// too.
							System.Type type = drawParams.Element is SplitButtonUIElement ? typeof(SplitButtonDropDownUIElement) : typeof(SplitButtonUIElement);
							ButtonUIElementBase sibling = drawParams.Element.Parent.GetDescendant(type) as ButtonUIElementBase;

							if (!button.IsMouseDown && !sibling.IsMouseDown)
							{
								// Adds the HotTrackEmulation flag to the state passed to the theme
								// painter.
								buttonState |= UIElementButtonState.HotTrackEmulation;
							}
							else
								shouldDraw = false;
						}

						if (shouldDraw)
						{
							// The second argument is true for every half in separate style, and
							// only for the dropdown half in Combined style.
							XPThemes.ToolBar.DrawToolbarButton(combined, (!combined || drawParams.Element is SplitButtonDropDownUIElement), buttonState, ref drawParams, drawParams.Element.Rect, drawParams.InvalidRect);
							return true;
						}
					}
				}
			}

			// Returns false so that the normal background drawing runs when nothing was drawn here.
			return false;
		}

	}
}
