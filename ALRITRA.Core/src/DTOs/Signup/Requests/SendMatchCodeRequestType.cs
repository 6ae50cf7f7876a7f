namespace ALRITRA.Core.DTOs.Signup.Requests
{
    /// <summary>
    /// Text and SMS are the same channel.
    /// </summary>
    public enum SendMatchCodeRequestType
    {
        Email = 0,
        Text = 1,
        SMS = Text
    }
}
