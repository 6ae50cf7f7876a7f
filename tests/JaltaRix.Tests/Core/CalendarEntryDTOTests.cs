/*
 * Tests CalendarEntryDTO.ModifyDtoForUser, which shapes an entry for the user viewing it. For
 * anyone but the owner, a new entry loses its subject and notes. The owner keeps the text, and the
 * entry is no longer new for them. Deleted or already seen entries keep their text for everyone.
 */
using ALRITRA.Core.Models.Calendar;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class CalendarEntryDTOTests
    {
        /// <summary>
        /// A new entry with subject and notes filled in, so each test can see whether the text
        /// survives for a given user id.
        /// </summary>
        static CalendarEntryDTO NewEntryOwnedBy(int ownerId) => new CalendarEntryDTO(new CalendarEntry
        {
            ItemID = 9, OwnerID = ownerId, Subject = "Dentist", Notes = "Bring card", IsNew = true,
        });

        [Fact]
        public void ModifyDtoForUser_HidesNewEntryFromNonOwner_InPlace()
        {
            var dto = NewEntryOwnedBy(1);
            var shown = CalendarEntryDTO.ModifyDtoForUser(dto, userId: 2);

            // Assert.Same shows that the method changes and returns the DTO it was given, not a
            // copy, so callers holding the DTO see the blanked text.
            Assert.Same(dto, shown);
            Assert.Equal((string.Empty, string.Empty, true), (shown.Subject, shown.Notes, shown.IsNew));
        }

        [Fact]
        public void ModifyDtoForUser_OwnerKeepsTextAndLosesIsNew_DeletedOrSeenEntriesStayReadable()
        {
            var owner = CalendarEntryDTO.ModifyDtoForUser(NewEntryOwnedBy(1), userId: 1);
            Assert.Equal(("Dentist", "Bring card", false), (owner.Subject, owner.Notes, owner.IsNew));

            var deleted = NewEntryOwnedBy(1);
            deleted.Deleted = true;
            Assert.Equal("Dentist", CalendarEntryDTO.ModifyDtoForUser(deleted, 2).Subject);

            var seen = NewEntryOwnedBy(1);
            seen.IsNew = false;
            Assert.Equal("Bring card", CalendarEntryDTO.ModifyDtoForUser(seen, 2).Notes);
        }
    }
}
