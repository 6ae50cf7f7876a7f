// Stand-in for Mono.Android's Java.Lang boxes, String, Enum and Class. No registry here serves Mono.Android.
// With no Java VM the value is kept on the managed side.
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Number", DoNotGenerateAcw = true)]
    public abstract class Number : Object
    {
        protected Number() { }
        protected Number(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/Integer", DoNotGenerateAcw = true)]
    public sealed class Integer : Number
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override string ToString() => value.ToString();
    }

    [Register("java/lang/Long", DoNotGenerateAcw = true)]
    public sealed class Long : Number
    {
        Long(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/Double", DoNotGenerateAcw = true)]
    public sealed class Double : Number
    {
        readonly double value;
        public Double(double value) { this.value = value; }
        /// <summary>
        /// Invariant .NET formatting prints 1.0 as "1". Java's Double.toString prints "1.0" and
        /// uses E notation below 10^-3 or from 10^7 up.
        /// </summary>
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    [Register("java/lang/Boolean", DoNotGenerateAcw = true)]
    public sealed class Boolean : Object
    {
        Boolean(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed class String : Object
    {
        String(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    /// <summary>A Java enum constant. Stand-ins made here carry their constant name and ordinal.</summary>
    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        readonly string name;
        readonly int ordinal;

        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected Enum(string name, int ordinal)
        {
            this.name = name;
            this.ordinal = ordinal;
        }

        public string Name() => name ?? throw new NotSupportedException("No Java VM on this machine: the constant's name can't be read.");
        public int Ordinal() => ordinal;
        public override string ToString() => Name();
    }

    /// <summary>java.lang.Class of a managed peer type.</summary>
    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed class Class : Object
    {
        Class(Type type) { Type = type; }

        public Type Type { get; }

        /// <summary>
        /// This gives the managed type's full name, not the Java name that Class.getName returns.
        /// </summary>
        public string Name => Type.FullName;

        public static Class FromType(Type type) => new Class(type ?? throw new ArgumentNullException(nameof(type)));

        public override bool Equals(object obj) => obj is Class c && c.Type == Type;
        public override int GetHashCode() => Type.GetHashCode();
    }
}
