/*
 * Adds sorting by a single property to a binding list, so a bound grid can order rows by a column
 * ascending or descending. ApplySortCore stores the property and direction, sorts the underlying
 * list in place and resets bindings. IsSortedCore rescans the items against that stored state each
 * time it is read, and RemoveSortCore clears the state without reordering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    public class SortableBindingList<T> : BindingList<T>
    {
        private ListSortDirection sortDirection;
        /// <summary>
        /// Null when no sort is set; both fields are read by the comparison delegate and by
        /// IsSortedCore.
        /// </summary>
        private PropertyDescriptor sortProperty;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Because this rescans on each read, items added or edited after a sort can turn it false.
        /// For example, ascending values 1, 3, 2 fail at the pair 3, 2, whose comparison of 1 is
        /// positive.
        /// </summary>
        protected override bool IsSortedCore
        {
            get
            {
                // Returns true only if no neighbouring pair is out of order, so equal adjacent
                // values count as sorted. An empty or one-item list counts as
                // sorted.
                for (int i = 0; i < Items.Count - 1; i++)
                {
                    T itemi = Items[i];
                    T itemiplus1 = Items[i + 1];

                    // With no sort property every pair is skipped and the list reports as sorted.
                    PropertyDescriptor property = SortPropertyCore;

                    if (property != null)
                    {
                        object obji = itemi == null ? null : property.GetValue(itemi);
                        object objiplus1 = itemiplus1 == null ? null : property.GetValue(itemiplus1);

                        int comparison;

                        // Two nulls compare equal; otherwise a null on the left counts as less,
                        // matching the sort comparer.
                        if (obji == null && objiplus1 == null)
                        {
                            comparison = 0;
                        }
                        else if (obji == null)
                        {
                            comparison = -1;
                        }
                        else if (objiplus1 == null)
                        {
                            comparison = 1;
                        }
                        else
                        {
                            // Comparer.Default throws ArgumentException when neither value
                            // implements IComparable.
                            comparison = Comparer.Default.Compare(obji, objiplus1);
                        }

                        if (SortDirectionCore == ListSortDirection.Descending)
                        {
                            comparison = -comparison;
                        }

                        if (comparison > 0)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return sortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return sortProperty; }
        }

        // BindingList<T> does not get supported sorting from IBindingList
        // dynamically, so we need to do the sorting code ourselves by overriding ApplySortCore.
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            sortProperty = prop;
            sortDirection = direction;

            // The cast holds because the class declares no constructor, so the base parameterless
            // constructor always backs Items with a List<T>.
            List<T> items = (List<T>)Items;
            // Sorting Items directly raises no ListChanged event, so a reset is raised afterwards.
            items.Sort(delegate(T lhs, T rhs)
                       {
                           // The delegate reads the fields just set, so they must be assigned
                           // before Sort runs.
                           if (sortProperty != null)
                           {
                               object leftValue = (lhs == null ? null : sortProperty.GetValue(lhs));
                               object rightValue = (rhs == null ? null : sortProperty.GetValue(rhs));

                               int order;

                               if (leftValue == null && rightValue == null)
                               {
                                   order = 0;
                               }
                               else if (leftValue == null)
                               {
                                   // Nulls come first ascending and last descending. For example
                                   // null, "b", "a" sorts ascending to null, "a", "b" and
                                   // descending to "b", "a", null.
                                   order = -1;
                               }
                               else if (rightValue == null)
                               {
                                   order = 1;
                               }
                               else
                               {
                                   order = Comparer.Default.Compare(leftValue, rightValue);
                               }

                               if (sortDirection == ListSortDirection.Descending)
                               {
                                   order = -order;
                               }

                               return order;
                           }

                           // Without a property every pair compares equal, and List.Sort is not
                           // stable, so items may still move.
                           return 0;
                       });

            ResetBindings();
        }

        protected override void RemoveSortCore()
        {
            // Items keep their current order and no ListChanged event is raised here.
            sortDirection = ListSortDirection.Ascending;
            sortProperty = null;
        }
    }
}
