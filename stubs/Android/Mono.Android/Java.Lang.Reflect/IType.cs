// Stand-in for Mono.Android's Java.Lang.Reflect.IType. No registry here serves Mono.Android.
using Android.Runtime;

namespace Java.Lang.Reflect
{
    [Register("java/lang/reflect/Type", "", "Java.Lang.Reflect.ITypeInvoker")]
    public interface IType : IJavaObject
    {
    }
}
