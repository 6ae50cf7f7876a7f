namespace ALRITRA.Core.ThirdParty.Dwolla
{
    /// <summary>
    /// One error of a Dwolla error body or embedded list; Path names the field it is about.
    /// </summary>
    public class Error
    {
        public string Code { get; set; }

        public string Message { get; set; }

        public string Path { get; set; }
    }
}
