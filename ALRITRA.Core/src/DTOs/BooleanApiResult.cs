/*
 * Wraps a single boolean Value, which is false unless set.
 */
namespace ALRITRA.Core.DTOs
{
    public class BooleanApiResult
    {
        public bool Value { get; set; }
    }
}
