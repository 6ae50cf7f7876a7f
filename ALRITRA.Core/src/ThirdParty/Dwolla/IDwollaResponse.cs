namespace ALRITRA.Core.ThirdParty.Dwolla
{
    /// <summary>
    /// Marks a type the Dwolla client may parse a response body into.
    /// </summary>
    public interface IDwollaResponse
    {
    }
}
