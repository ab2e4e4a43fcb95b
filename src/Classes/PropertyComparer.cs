using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TalneLor.Classes
{
    /// <summary>
    /// Compares two items by the value of one property, in the direction given.
    /// </summary>
    public class PropertyComparer<T> : IComparer<T>
    {
        private PropertyDescriptor _property;
        private ListSortDirection _direction;

        public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
        {
            _property = property;
            _direction = direction;
        }

        /// <summary>
        /// Null values come first. Descending reverses the order.
        /// </summary>
        public int Compare(T x, T y)
        {
            object xValue = _property.GetValue(x);
            object yValue = _property.GetValue(y);
            int result;
            if (xValue == null || yValue == null)
            {
                result = (xValue == null ? 0 : 1) - (yValue == null ? 0 : 1);
            }
            else
            {
                result = CompareValues(xValue, yValue);
            }
            return _direction == ListSortDirection.Descending ? -result : result;
        }

        /// <summary>
        /// IComparable values compare by CompareTo, any other values by their text.
        /// </summary>
        protected virtual int CompareValues(object xValue, object yValue)
        {
            if (xValue is IComparable)
            {
                return ((IComparable)xValue).CompareTo(yValue);
            }
            return String.Compare(xValue.ToString(), yValue.ToString(), StringComparison.CurrentCulture);
        }
    }
}
