using System;

namespace ALRITRA.Core.Services
{
    /// <summary>
    /// A Guid written as 22 URL-safe characters: the 16 bytes in Base64 with "/" as "_", "+" as
    /// "-" and the "==" padding dropped. Safe in blob names and URLs.
    /// </summary>
    public class ShortGuid
    {
        public Guid Guid { get; }

        public string Value { get; }

        public ShortGuid(Guid guid)
        {
            Guid = guid;
            Value = Encode(guid);
        }

        /// <summary>
        /// Reads a 22-character value; anything else throws FormatException.
        /// </summary>
        public ShortGuid(string value)
        {
            Guid = Decode(value);
            Value = value;
        }

        public static ShortGuid NewGuid()
        {
            return new ShortGuid(Guid.NewGuid());
        }

        public static string Encode(Guid guid)
        {
            return Convert.ToBase64String(guid.ToByteArray())
                .Replace("/", "_")
                .Replace("+", "-")
                .Substring(0, 22);
        }

        public static Guid Decode(string value)
        {
            if (value == null || value.Length != 22)
                throw new FormatException("A short guid has 22 characters.");

            var base64 = value.Replace("_", "/").Replace("-", "+") + "==";
            return new Guid(Convert.FromBase64String(base64));
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
