using ALRITRA.Core.Models.Push;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class PushPayloadTests
    {
        static JObject Json(object o) => JObject.Parse(JsonConvert.SerializeObject(o));

        [Fact]
        public void NewMessagePush_ForApple_CarriesThreadItemAndBadgeUnderAps()
        {
            var aps = Json(new ApplePushPayload(new MessagesNewMessagePushPayload((5, 99L), 3)))["aps"];

            Assert.Equal("NewMessage", (string)aps["push-type"]);
            Assert.Equal("New Message!", (string)aps["alert"]);
            Assert.Equal("New Message!", (string)aps["message"]);
            Assert.Equal("default", (string)aps["sound"]);
            Assert.Equal((5, 99L, 3), ((int)aps["threadid"], (long)aps["messagingThreadItemId"], (int)aps["badge"]));
        }

        [Fact]
        public void AndroidWrapper_AddsIdleDelayAndHighPriority()
        {
            var json = Json(new AndroidPushPayload(new MessagesNewMessagePushPayload(5, null)));

            Assert.True((bool)json["delay_while_idle"]);
            Assert.Equal("high", (string)json["priority"]);
            Assert.Equal(JTokenType.Null, json["data"]["messagingThreadItemId"].Type);
        }

        [Fact]
        public void CalendarAndMoneyTransferPushes_UseTheirWireNamesAndIdKeys()
        {
            var canceled = Json(new CalendarEventCanceledPush(12, 4));
            Assert.Equal(("Calendar", "Cancel", 12, 4), ((string)canceled["push-type"], (string)canceled["event-type"], (int)canceled["itemid"], (int)canceled["cal-badge"]));
            Assert.Equal("Edit", (string)Json(new CalendarEventEditedPush(1, 0))["event-type"]);

            var request = Json(new MoneyTransferRequestCreatedPush(7));
            Assert.Equal(("NewPaymentRequest", 7), ((string)request["push-type"], (int)request["transfer-request-id"]));
            var complete = Json(new MoneyTransferCompletePush(8));
            Assert.Equal(("PaymentComplete", 8), ((string)complete["push-type"], (int)complete["transfer-id"]));
            Assert.Null(complete["transfer-request-id"]);
        }
    }
}
