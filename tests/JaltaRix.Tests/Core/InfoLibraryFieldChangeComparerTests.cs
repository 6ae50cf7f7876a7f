/*
 * Tests InfoLibraryFieldChangeComparer, which pairs a field with another that has the same
 * non-zero ItemID. Used with Intersect, it picks out the edited fields from a form's fields.
 */
using System.Linq;
using ALRITRA.Core.Models.InfoLibrary;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class InfoLibraryFieldChangeComparerTests
    {
        static InfoLibraryField Field(int id, string content, int type = 0) =>
            new InfoLibraryField { ItemID = id, CardID = 1, Content = content, Type = (InfoLibraryFieldType)type };

        [Fact]
        public void Intersect_FindsTheEditedFieldsOnly()
        {
            // Field 1 is unchanged, field 2 has a new number, and field 3 has a new type; id 0 is
            // a field that was never stored.
            var stored = new[] { Field(1, "Dr. Lee"), Field(2, "555-0100"), Field(3, "Peanuts") };
            var edited = new[] { Field(1, "Dr. Lee"), Field(2, "555-0199"), Field(3, "Peanuts", type: 1), Field(0, "new field") };

            var changed = edited.Intersect(stored, new InfoLibraryFieldChangeComparer()).Select(f => f.ItemID);

            // Only 2 and 3 come through, in the edited array's order, because Intersect keeps the
            // first sequence's order. The unchanged field and the id 0 field drop out.
            Assert.Equal(new[] { 2, 3 }, changed);
        }

        [Fact]
        public void Equals_NeedsSameNonZeroIdOnBothSides()
        {
            var comparer = new InfoLibraryFieldChangeComparer();

            Assert.False(comparer.Equals(Field(0, "a"), Field(0, "b")));
            Assert.False(comparer.Equals(Field(1, "a"), Field(2, "b")));
            Assert.False(comparer.Equals(Field(1, "a"), null));
            Assert.True(comparer.Equals(Field(1, "a"), Field(1, "b")));
        }
    }
}
