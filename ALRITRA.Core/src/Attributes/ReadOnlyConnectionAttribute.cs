using System;

namespace ALRITRA.Core.Attributes
{
    /// <summary>
    /// Designate the database() call to be the ReadOnly connection rather than the normal connection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ReadOnlyConnectionAttribute : Attribute
    {

    }
}
