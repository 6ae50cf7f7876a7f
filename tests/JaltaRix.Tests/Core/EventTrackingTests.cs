using System;
using System.Collections.Generic;
using ALRITRA.Core.Models.EventTracking;
using ALRITRA.Core.Models.EventTracking.AppAction;
using ALRITRA.Core.Models.EventTracking.Consent;
using ALRITRA.Core.Models.EventTracking.UpdateUser;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class EventTrackingTests
    {
        static JObject Json(object o) => JObject.Parse(JsonConvert.SerializeObject(o));
        static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        [Fact]
        public void AppActionEvent_ForUser_NamesUserTypeTimeAndProperties()
        {
            long before = Now;
            var json = Json(new AppActionEvent(42, new AppActionEventProperties { Name = AppActionEventNames.CtaUpgrade, Feature = "calendar" }));

            Assert.Equal("42", (string)json["customer_ids"]["dranevel_id"]);
            Assert.Null(json["customer_ids"]["cookie"]);
            Assert.Equal("app_action", (string)json["event_type"]);
            Assert.InRange((long)json["timestamp"], before, Now);
            Assert.Equal(("cta_upgrade", "calendar"), ((string)json["properties"]["name"], (string)json["properties"]["feature"]));
        }

        [Fact]
        public void CookieEventsAndUserUpdates_KeyByCookie_UpdateHasOnlyUpdateTime()
        {
            var consent = Json(new ConsentEvent("ck-1", new MobileConsentEventProperties { Action = ConsentEventActions.Accept }));
            Assert.Equal("ck-1", (string)consent["customer_ids"]["cookie"]);
            Assert.Null(consent["customer_ids"]["dranevel_id"]);
            Assert.Equal("mobile", (string)consent["properties"]["source"]);

            long before = Now;
            var update = Json(new UpdateUserEvent(7, new UpdateUserEventProperties { Email = "a@b.c" }));
            Assert.Equal(JTokenType.Null, update["event_type"].Type);
            Assert.Equal(JTokenType.Null, update["timestamp"].Type);
            Assert.InRange((long)update["update_timestamp"], before, Now);
        }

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

            var byCookie = new BaseEventDTO();
            byCookie.AddEmailAndCookieProperties("a@b.c", "ck", "ios");
            Assert.Equal(new Dictionary<string, string> { ["email_id"] = "a@b.c", ["cookie"] = "ck" }, byCookie.CustomerIds);
        }
    }
}
