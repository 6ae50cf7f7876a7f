namespace ALRITRA.Core.DTOs.Calendar.Results
{
    using ALRITRA.Core.Models.Calendar;

    /// <summary>
    /// This echoes the colour as stored. Its format is not constrained here.
    /// </summary>
    public class SetEventColorResult
    {
        public string Color { get; set; }
    }
}
