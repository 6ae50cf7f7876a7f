/*
 * Holds a single switch, and Enabled stays false until set.
 */
namespace ALRITRA.Core.Models
{
    public class StatisticsUpdatePolicy
    {
        public bool Enabled { get; set; }
    }
}
