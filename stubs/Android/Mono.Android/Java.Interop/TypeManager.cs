// Stand-in for Mono.Android's Java.Interop.TypeManager (Java-name to managed-type registry). No registry here
// serves Mono.Android. The package table is kept in memory, as the runtime would keep it.
using System;
using System.Collections.Generic;

namespace Java.Interop
{
    public static class TypeManager
    {
        static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            if (packages == null) throw new ArgumentNullException(nameof(packages));
            if (lookups == null) throw new ArgumentNullException(nameof(lookups));
            if (packages.Length != lookups.Length)
                throw new ArgumentException("packages and lookups must have the same length.");
            lock (TypeManager.packages)
                for (int i = 0; i < packages.Length; i++)
                    TypeManager.packages[packages[i]] = lookups[i];
        }

        /// <summary>Finds "javaType:Managed.Name" in the sorted-or-not mappings and returns the managed name.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            if (mappings == null || javaType == null)
                return null;
            foreach (var entry in mappings)
            {
                int colon = entry.IndexOf(':');
                if (colon == javaType.Length && string.CompareOrdinal(entry, 0, javaType, 0, colon) == 0)
                    return entry.Substring(colon + 1);
            }
            return null;
        }
    }
}
