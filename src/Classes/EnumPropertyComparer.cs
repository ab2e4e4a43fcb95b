using System;
using System.ComponentModel;

namespace TalneLor.Classes
{
    /// <summary>
    /// Compares two items by an enum property, in the alphabetical order of the names a grid
    /// shows rather than by the underlying numbers.
    /// </summary>
    public class EnumPropertyComparer<T> : PropertyComparer<T>
    {
        public EnumPropertyComparer(PropertyDescriptor property, ListSortDirection direction)
            : base(property, direction)
        {
        }

        protected override int CompareValues(object xValue, object yValue)
        {
            return String.Compare(xValue.ToString(), yValue.ToString(), StringComparison.CurrentCulture);
        }
    }
}
