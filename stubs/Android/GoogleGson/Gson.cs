// Stand-in for the Gson binding (GoogleGson): the deserializer interfaces and JsonElement. No registry here serves it.
using System;
using Android.Runtime;

namespace Google.Gson
{
    [Register("com/google/gson/JsonElement", DoNotGenerateAcw = true)]
    public abstract class JsonElement : Java.Lang.Object
    {
        protected JsonElement(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>
    /// This stub declares no members, unlike Gson's JsonDeserializationContext, which has a
    /// deserialize method.
    /// </summary>
    [Register("com/google/gson/JsonDeserializationContext", "", "Google.Gson.IJsonDeserializationContextInvoker")]
    public interface IJsonDeserializationContext : IJavaObject
    {
    }

    [Register("com/google/gson/JsonDeserializer", "", "Google.Gson.IJsonDeserializerInvoker")]
    public interface IJsonDeserializer : IJavaObject
    {
        Java.Lang.Object Deserialize(JsonElement json, Java.Lang.Reflect.IType typeOfT, IJsonDeserializationContext context);
    }
}
