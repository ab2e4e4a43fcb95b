/*
 * Checks that TalBindingList sorts itself in place when a sort is applied through IBindingList, as
 * a grid does, for string and enum properties in both directions. The Sort helper applies the sort
 * by property descriptor and returns the names in the list's new order, writing a null name as
 * "null".
 */
using System.ComponentModel;
using System.Linq;
using TalneLor.Classes;
using Xunit;

namespace TalneLor.Tests
{
    public class TalBindingListTests
    {
        /// <summary>
        /// A minimal item with one string property and one enum property to sort by.
        /// </summary>
        public class Item
        {
            public string Name { get; set; }
            public ProcessType Kind { get; set; }
        }

        private static string[] Sort(TalBindingList<Item> list, string property, ListSortDirection direction)
        {
            ((IBindingList)list).ApplySort(TypeDescriptor.GetProperties(typeof(Item))[property], direction);
            // Reads the list itself after sorting, so the order asserted is the list's own order.
            return list.Select(i => i.Name ?? "null").ToArray();
        }

        [Fact]
        public void SortsByAStringAndByAnEnumBothWays()
        {
            TalBindingList<Item> list = new TalBindingList<Item>();
            list.Add(new Item { Name = "b", Kind = ProcessType.Loading });
            list.Add(new Item { Name = null, Kind = ProcessType.None });
            list.Add(new Item { Name = "a", Kind = ProcessType.Closing });
            list.Add(new Item { Name = "c", Kind = ProcessType.Exporting_EDD });

            // A null name sorts before every string in ascending order and after them in
            // descending order.
            Assert.Equal(new[] { "null", "a", "b", "c" }, Sort(list, "Name", ListSortDirection.Ascending));
            Assert.Equal(new[] { "c", "b", "a", "null" }, Sort(list, "Name", ListSortDirection.Descending));
            // Enums sort by the names a grid shows: Closing, Exporting_EDD, Loading, None.
            Assert.Equal(new[] { "a", "c", "b", "null" }, Sort(list, "Kind", ListSortDirection.Ascending));
            Assert.Equal(new[] { "null", "b", "c", "a" }, Sort(list, "Kind", ListSortDirection.Descending));
        }
    }
}
