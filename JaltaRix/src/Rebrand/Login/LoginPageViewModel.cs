/*
 * Holds the sign-in page's email, password and UI flags, and derives the button state and error
 * flags from the current email and password. The setters only store values through SetProperty and
 * never run validation. Callers must invoke UpdateLoginValidation, UpdateEmailError and
 * UpdatePasswordError after input changes. The email format rule is delegated to a shared helper.
 */
using JaltaRix.Managers;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.Rebrand.Login
{
    public class LoginPageViewModel : BasePageViewModel
    {
        public LoginPageViewModel()
        {
        }

        private string _email;
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        private bool _emailErrorIsVisible;
        public bool EmailErrorIsVisible
        {
            get => _emailErrorIsVisible;
            set => SetProperty(ref _emailErrorIsVisible, value);
        }

        private string _password;
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        private bool _passwordErrorIsVisible;
        public bool PasswordErrorIsVisible
        {
            get => _passwordErrorIsVisible;
            set => SetProperty(ref _passwordErrorIsVisible, value);
        }

        private bool _signInButtonEnabled;
        public bool SignInButtonEnabled
        {
            get => _signInButtonEnabled;
            set => SetProperty(ref _signInButtonEnabled, value);
        }

        private bool _signInComplete;
        public bool SignInComplete
        {
            get => _signInComplete;
            set => SetProperty(ref _signInComplete, value);
        }

        public LoginRequest LoginRequest { get; set; }

        public void UpdateLoginValidation()
        {
            // Once SignInComplete is true, the button keeps whatever state it had, since later
            // input no longer re-enables or disables it.
            if (SignInComplete)
                return;

            if (IsEmailAndPasswordNotEmpty() && IsEmailValid() && IsPasswordValid())
            {
                SignInButtonEnabled = true;
                return;
            }

            SignInButtonEnabled = false;
        }

        /// <summary>
        /// Error flags are set apart from the button, so they can disagree until both kinds of
        /// update run.
        /// </summary>
        public void UpdateEmailError()
        {
            EmailErrorIsVisible = !IsEmailValid();
        }

        public void UpdatePasswordError()
        {
            PasswordErrorIsVisible = !IsPasswordValid();
        }

        private bool IsEmailAndPasswordNotEmpty()
        {
            // Email must contain non-whitespace, but a password of only spaces counts as filled.
            return !string.IsNullOrWhiteSpace(Email) && !string.IsNullOrEmpty(Password);
        }

        private bool IsEmailValid()
        {
            return ALRITRA.Core.Helpers.CommonHelper.IsValidAppEmailFormat(Email);
        }

        private bool IsPasswordValid()
        {
            // Any non-empty password passes, including a single space.
            return !(string.IsNullOrEmpty(Password) || Password.Length < 1);
        }

    }
}
