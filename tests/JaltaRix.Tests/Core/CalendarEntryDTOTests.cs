using System;
using ALRITRA.Core.Models.Calendar;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class CalendarEntryDTOTests
    {
        static CalendarEntryDTO NewEntryOwnedBy(int ownerId) => new CalendarEntryDTO(new CalendarEntry
        {
            ItemID = 9, OwnerID = ownerId, Subject = "Dentist", Notes = "Bring card", IsNew = true,
            StartTime = new DateTime(2026, 1, 5, 9, 0, 0), EndTime = new DateTime(2026, 1, 5, 10, 0, 0),
            IsRecurring = true, RRule = "FREQ=WEEKLY",
        }, occurenceStartTime: new DateTime(2026, 1, 12, 9, 0, 0));

        [Fact]
        public void ModifyDtoForUser_HidesNewEntryFromNonOwner_InPlace()
        {
            var dto = NewEntryOwnedBy(1);
            Assert.Equal((new DateTime(2026, 1, 12, 9, 0, 0), new DateTime(2026, 1, 5, 10, 0, 0), "FREQ=WEEKLY"), (dto.StartTime, dto.EndTime, dto.RRule));

            var shown = CalendarEntryDTO.ModifyDtoForUser(dto, userId: 2);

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
