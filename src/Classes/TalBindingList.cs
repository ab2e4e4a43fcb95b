using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Linq.Expressions;

namespace TalneLor.Classes
{
    /// <summary>
    /// A BindingList that supports column-header sorting on any public property of T.
    /// </summary>
    public class TalBindingList<T> : BindingList<T>
    {
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        private bool _isSorted;

        public TalBindingList()
        {
            //The default on BindingList is to not sort.
            _sortDirection = ListSortDirection.Ascending;
            _sortProperty = null;
            _isSorted = false;
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _isSorted; }
        }

        //Here is the sort implementation.  Notice that we simply use a List<T>
        //rather than having to re-implement a sort routine.
        //We also hook the sort property (PropertyDescriptor) and the sort direction
        //(Enum ListSortDirection) and raise the list changed event which will 
        //cause the databound control, if one is attached, to repaint itself with the
        //newly sorted list.
        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            // Enum properties get their own comparer, and every other property type uses the
            // general one. Both are built from the property and the direction, so the direction is
            // handled inside the comparer.
            IComparer<T> comparer = property.PropertyType.IsEnum
                ? new EnumPropertyComparer<T>(property, direction)
                : new PropertyComparer<T>(property, direction);

            _sortProperty = property;
            _sortDirection = direction;
            // Sorting happens in place only when the backing store is a List<T>. For any other
            // IList<T> the items stay in their order and IsSortedCore reports false.
            var itemsAsList = this.Items as List<T>;
            if (itemsAsList != null)
            {
                itemsAsList.Sort(comparer);
                _isSorted = true;
            }
            else
            {
                _isSorted = false;
            }

            // A Reset with index -1 tells a bound grid to reread every row. This is needed because
            // List.Sort moves items without raising per-item change events.
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // The items keep their current order. Only the sort state is cleared, so a bound grid
            // stops showing a sort glyph.
            _isSorted = false;
            _sortProperty = null;
        }
    }
}
