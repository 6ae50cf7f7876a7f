/*
 * Checks that AddProperties replaces an id added earlier, leaving one CustomerIds entry, and that
 * it sets the source and timestamp; adding a source a second time throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using ALRITRA.Core.Models.EventTracking;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class EventTrackingTests
    {
        [Fact]
        public void BaseEventDTO_AddPropertiesSetsOneUserIdAndSource_SecondSourceThrows()
        {
            var dto = new BaseEventDTO();
            dto.AddUserID("old");
            dto.AddProperties("5", "ios");

            Assert.Equal(new Dictionary<string, string> { ["dranevel_id"] = "5" }, dto.CustomerIds);
            Assert.Equal("ios", dto.Properties["source"]);
            Assert.NotNull(dto.TimeStamp);
            Assert.Throws<ArgumentException>(() => dto.AddSource("web"));
        }
    }
}
