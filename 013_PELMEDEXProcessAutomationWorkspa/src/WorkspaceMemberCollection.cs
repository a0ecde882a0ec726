/*
 * Keeps a workspace's members in a list sorted by name, case-insensitively in the invariant
 * culture. Add(object) accepts several input shapes, turns each into a WorkspaceMember and sends
 * it through InternalAddMember, which skips the same instance, replaces an entry with the same Id,
 * or subscribes to the new member and re-sorts. Later Name changes on a subscribed member trigger
 * a re-sort, and Remove detaches that subscription.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.ConfigLayer;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    [ DoXmlName("MemberList")]
    public class WorkspaceMemberCollection:List<IWorkspaceMember>, IWorkspaceMemberCollection
    {
        private Workspace _workspace;

        public WorkspaceMemberCollection(Workspace workspace)
        {
            _workspace = workspace;
        }

        /// <summary>
        /// Picks the conversion from the exact runtime type. An exact VersionKey is cast, a
        /// VersionKey subclass is wrapped in a new WorkspaceMember, and a WorkspaceMember is used
        /// as is. Collections are added item by item and return 0. Any other type returns -1.
        /// </summary>
        public int Add(object value)
        {
            WorkspaceMember member = null;

            if (value.GetType() == typeof(VersionKey))
            {
                member = (WorkspaceMember)(value as VersionKey);
            }
            else if (value.GetType().IsSubclassOf(typeof(VersionKey)))
            {
                member = new WorkspaceMember(value as VersionKey);
            }
            else if (value.GetType() == typeof(WorkspaceMember))
            {
                member = value as WorkspaceMember;
            }
            else if (value is System.Collections.ObjectModel.ReadOnlyCollection<IWorkspaceMember>)
            {
                this.Add((System.Collections.ObjectModel.ReadOnlyCollection<IWorkspaceMember>)value);
                return 0;
            }
            else if (value is System.Collections.ObjectModel.Collection<IWorkspaceMember>)
            {
                this.Add(new System.Collections.ObjectModel.ReadOnlyCollection<IWorkspaceMember>((System.Collections.ObjectModel.Collection<IWorkspaceMember>)value));
                return 0;
            }
            else
            {
                return -1;
            }

            if (InternalAddMember(member))
            {
                return Count - 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Each item is cast to WorkspaceMember, so an item of another IWorkspaceMember type throws
        /// InvalidCastException; the per-item results are discarded.
        /// </summary>
        private void Add(System.Collections.ObjectModel.ReadOnlyCollection<IWorkspaceMember> members)
        {
            foreach (WorkspaceMember member in members)
            {
                InternalAddMember(member);
            }
        }

        /// <summary>
        /// Returns false when this exact instance is already held. A different instance with an
        /// existing Id takes that entry's slot, and the method returns true before the subscribe
        /// and sort steps below.
        /// </summary>
        private bool InternalAddMember(WorkspaceMember member)
        {


            for(int index=0; index < this.Count; index++)
            {
                if (this[index] == member)
                {
                    return false;
                }
                else if(this[index].Id == member.Id)
                {
                    this[index] = member;

                    return true;
                }
            }

            // Subscribing here lets a later rename re-sort the list.
            member.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(member_PropertyChanged);

            base.Add(member);

            // Re-sorting after every append keeps the list in name order, so a member's index can
            // change whenever another member is added.
            base.Sort(new WorkspaceMemberComparer());

            return true;
        }

        void member_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a Name change can affect the sort order, so other property changes skip the
            // re-sort.
            if (e.PropertyName == "Name")
            {
                base.Sort(new WorkspaceMemberComparer());
            }
        }

        /// <summary>
        /// Hides List.Remove so the handler is detached. A new delegate for the same method and
        /// target compares equal, so -= removes the one added in InternalAddMember.
        /// </summary>
        public new bool Remove(IWorkspaceMember item)
        {
            item.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(member_PropertyChanged);
            return base.Remove(item);
        }
    }

    internal class WorkspaceMemberComparer : IComparer<IWorkspaceMember>
    {

        #region IComparer<IWorkspaceMember> Members

        public int Compare(IWorkspaceMember x, IWorkspaceMember y)
        {
            // Ignores case, so "alpha" sorts before "Beta".
            return string.Compare(x.Name, y.Name, true, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
