using ALRITRA.Core.Authentication;

namespace JaltaRix.Managers
{
  public class LoginRequest
  {
    #region Properties
    
    /// <summary>
    /// The client login username to attempt to login with, it doesn't have to be their username if biometrics is enabled.
    /// This will not be sent if UseBiometrics is true
    /// </summary>
    public string Username { get; set; }
    
    /// <summary>
    /// The client login password to attempt to login with, it doesn't have to be their password if biometrics is enabled.
    /// This will not be sent if UseBiometrics is true
    /// </summary>
    public string Password { get; set; }
    
    /// <summary>
    /// Whether or not the client wants to use biometrics to login to their account.
    /// !!!This won't be used if BypassBiometrics is also toggled.
    /// </summary>
    public bool UseBiometrics { get; set; }
    
    /// <summary>
    /// Whether or not the client wants to bypass using biometrics for this attempt.
    /// !!!This will lead to a password check instead of a biometric scan if UseBiometrics is toggled, regardless of if biometrics is enabled on their account.
    /// </summary>
    public bool BypassBiometrics { get; set; }
    
    /// <summary>
    /// When this is non-null and UseBiometrics is false, the MFA login call is used instead of the
    /// plain one.
    /// </summary>
    public MfaTokenData MfaTokenData { get; set; }

    #endregion

    #region Lifecycle

    /// <summary>
    /// This lifecycle is mainly used for MFA Second Login Requests and should only be used if necessary.
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="useBiometrics"></param>
    /// <param name="bypassBiometrics"></param>
    /// <param name="mfaTokenData"></param>
    public LoginRequest(string username, string password, bool useBiometrics, bool bypassBiometrics, MfaTokenData mfaTokenData)
    {
      Username = username;
      Password = password;
      UseBiometrics = useBiometrics;
      BypassBiometrics = bypassBiometrics;
      MfaTokenData = mfaTokenData;
    }
    
    /// <summary>
    /// The consumer lifecycle for the LoginRequest class and what should be used when a user is trying to submit a login request.
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="useBiometrics"></param>
    /// <param name="bypassBiometrics"></param>
    public LoginRequest(string username, string password, bool useBiometrics, bool bypassBiometrics)
    {
      Username = username;
      Password = password;
      UseBiometrics = useBiometrics;
      BypassBiometrics = bypassBiometrics;
    }

    /// <summary>
    /// Creates a request with only a username and password.
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    public LoginRequest(string username, string password)
    {
      Username = username;
      Password = password;
    }

    #endregion

    /// <summary>
    /// Used for adding MFA Token data to the pending or current LoginRequest
    /// </summary>
    /// <param name="data"></param>
    public void AddMfaTokenData(MfaTokenData data)
    {
      MfaTokenData = data;
    }
  }
}
