using System;
using System.Collections;
using PELMEDEX.Integrations.MSOffice.Base;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>
	/// Keeps a separate list of distinct button tags next to the buttons, so tag lookups need not
	/// scan the buttons themselves.
	/// </summary>
	internal class Disp_CommandBarButtonArray : ArrayList
	{
		ArrayList m_tagsAdded = new ArrayList();

		new public Disp_CommandBarButton Item(int index)
		{
			return this[index] as Disp_CommandBarButton;
		}

		/// <summary>
		/// Returns an ArrayList of button Tag objects
		/// SourceButtonList - Must be an ArrayList of Disp_CommandBarButton. OK if null.
		/// </summary>
		/// <param name="SourceButtonList"></param>
		/// <returns></returns>
		static public ArrayList GetButtonTagsArrayList(ArrayList SourceButtonList)
		{
			ArrayList returnTags = new ArrayList();

			if (SourceButtonList != null)
			{
				Disp_CommandBarButton aButton;

				for (int i = 0; i < SourceButtonList.Count; i++)
				{
					aButton = SourceButtonList[i] as Disp_CommandBarButton;

					if (aButton != null && aButton.Tag != null)
					{
						returnTags.Add(aButton.Tag);
					}
				}
			}

			return returnTags;
		}

		/// <summary>
		/// When a Disp_CommandBarButton gets added we keep
		/// track of its "Tag" string.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public override int Add(object value)
		{
			int i = base.Add (value);
			Disp_CommandBarButton aButton = value as Disp_CommandBarButton;

			// Tags are recorded once each, so two buttons sharing a tag leave a single entry in
			// m_tagsAdded.
			if (aButton != null && aButton.Tag != null && !m_tagsAdded.Contains(aButton.Tag))
			{
				m_tagsAdded.Add(aButton.Tag);
			}

			return i;			
		}

		public void RemoveButtonsThatAreNotInFilterList(ArrayList FilterButtonList)
		{
			if (FilterButtonList == null)
			{
				// No valid filter.  Remove all.
				this.Clear();
				m_tagsAdded.Clear();
				return;
			}

			ArrayList FilterTags = GetButtonTagsArrayList(FilterButtonList);

			// m_tagsAdded - a list of button tags that we've added.
			//		if not found in the filterTags - remove
			Disp_CommandBarButton aButton;

			// Walks backwards so RemoveAt does not shift the indices still to be visited.
			for (int i = Count - 1; i >= 0; i--)
			{
				aButton = Item(i);

				if (aButton != null && !FilterTags.Contains(aButton.Tag))
				{
					RemoveAt(i);
					// Drops the tag entry even if another kept button carries the same tag, so
					// m_tagsAdded can then miss a tag still in the list.
					m_tagsAdded.Remove(aButton.Tag);
				}
			}
		}

		/// <summary>
		/// Replaces the contents with the buttons of the given list, in their order
		/// </summary>
		/// <param name="Buttons"></param>
		public void CopyFromArrayList(ArrayList Buttons)
		{
			this.Clear();
			m_tagsAdded.Clear();

			if (Buttons != null)
			{
				foreach (object o in Buttons)
				{
					Disp_CommandBarButton aButton = o as Disp_CommandBarButton;

					if (aButton != null)
					{
						// Goes through the overridden Add so tags are recorded again after the
						// clear above; items that are not buttons are skipped.
						this.Add(aButton);
					}
				}
			}			
		}

		public bool ButtonTagHasBeenAdded(string ButtonTag)
		{
			return m_tagsAdded.Contains(ButtonTag);
		}
	}
}
