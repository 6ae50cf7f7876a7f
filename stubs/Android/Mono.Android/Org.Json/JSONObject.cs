// Stand-in for Mono.Android's Org.Json.JSONObject. No registry here serves Mono.Android. It keeps the JSON text it
// was made from, after checking that it is a JSON object.
using System;
using System.Text.Json;
using Android.Runtime;

namespace Org.Json
{
    [Register("org/json/JSONObject", DoNotGenerateAcw = true)]
    public class JSONObject : Java.Lang.Object
    {
        readonly string json;

        public JSONObject(string json)
        {
            try
            {
                using var doc = JsonDocument.Parse(json ?? throw new ArgumentNullException(nameof(json)));
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new JSONException("Value " + json + " cannot be converted to JSONObject");
            }
            catch (JsonException e)
            {
                throw new JSONException(e.Message);
            }
            this.json = json;
        }

        public override string ToString() => json;
    }

    [Register("org/json/JSONException", DoNotGenerateAcw = true)]
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }
}
