using JaltaRix.Data;
using ALRITRA.Core.DTOs.Login.Results;

namespace JaltaRix.Managers
{
  public class LoginAttempt
  {
    #region Properties

    /// <summary>
    /// This is the login result object from the login API call that contains all possible values a result could produce (such as LoginResultError, AuthTokenMobile as LoginResult, etc)
    /// For more information, view its class and contents
    /// </summary>
    public LoginResultV3 LoginResult { get; set; }
    
    /// <summary>
    /// This is the login result error from the login API call
    /// Some may or may not be usable depending on the platform you're working with as some are already covered with specific client side logic
    /// </summary>
    public LoginResultError LoginResultError { get; set; }
    
    /// <summary>
    /// This is the general (and hopefully optional) error message supplied by the API with details as to why the error code set had happened
    /// </summary>
    public string LoginResultErrorMessage { get; set; }
    
    /// <summary>
    /// This is the client processed state for the login response result
    /// </summary>
    public LoginResultAccountType? LoginAccountType { get; set; }
    
    /// <summary>
    /// This is whether or not the initial login attempt was successful, or not
    /// </summary>
    public bool InitialAttemptSuccess { get; set; }
    
    /// <summary>
    /// This is whether or not the post-initial-attempt login process was successful, or not
    /// </summary>
    public bool SecondaryAttemptSuccess { get; set; }

    #endregion
  }
}
