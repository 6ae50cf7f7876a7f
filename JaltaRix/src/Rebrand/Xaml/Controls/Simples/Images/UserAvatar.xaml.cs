/*
 * Shows a frame holding a user's initials, or hides itself when no initials can be formed. The
 * initials come from FullName when it has any non-whitespace text, and otherwise from the first
 * letters of FirstName and LastName. ApplySetup rebuilds the whole look each time it runs. It
 * takes colours from application resources according to IsCurrentUser, creates a new Label, and
 * then sizes the frame and label by AvatarSize. It is queued on the main thread from the
 * constructor and again each time one of the five bindable properties changes, so several changes
 * in a row queue several rebuilds, each reading the values current when it runs.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAvatar : Frame
    {
        #region Private Attributes

        /// <summary>
        /// A new label is made on every ApplySetup run. SetAvatarSize writes its FontSize, so it
        /// has to be assigned before that call.
        /// </summary>
        private Label labelControl;

        #endregion

        #region Public Properties

        /// <summary>
        /// Defaults to Large and selects the size values in SetAvatarSize.
        /// </summary>
        public static readonly BindableProperty AvatarSizeProperty = BindableProperty.Create(
            propertyName: "AvatarSize",
            returnType: typeof(Rebrand.Enums.UserAvatarSize),
            declaringType: typeof(UserAvatar),
            defaultValue: Rebrand.Enums.UserAvatarSize.Large);

        public Rebrand.Enums.UserAvatarSize AvatarSize
        {
            get
            {
                return (Rebrand.Enums.UserAvatarSize)GetValue(AvatarSizeProperty);
            }
            set
            {
                SetValue(AvatarSizeProperty, value);
            }
        }

        /// <summary>
        /// Chooses between the current-user and other-user colours for the background and the text,
        /// and defaults to true.
        /// </summary>
        public static readonly BindableProperty IsCurrentUserProperty = BindableProperty.Create(
            propertyName: "IsCurrentUser",
            returnType: typeof(bool),
            declaringType: typeof(UserAvatar),
            defaultValue: true);

        public bool IsCurrentUser
        {
            get
            {
                return (bool)GetValue(IsCurrentUserProperty);
            }
            set
            {
                SetValue(IsCurrentUserProperty, value);
            }
        }

        /// <summary>
        /// Read only when FullName is null, empty or whitespace, and then only its first character.
        /// With this default and the LastName default unchanged, the avatar shows TP.
        /// </summary>
        public static readonly BindableProperty FirstNameProperty = BindableProperty.Create(
            propertyName: "FirstName",
            returnType: typeof(string),
            declaringType: typeof(UserAvatar),
            defaultValue: "Test");

        public string FirstName
        {
            get
            {
                return (string)GetValue(FirstNameProperty);
            }
            set
            {
                SetValue(FirstNameProperty, value);
            }
        }

        /// <summary>
        /// Its first character becomes the second initial on the FirstName/LastName path.
        /// </summary>
        public static readonly BindableProperty LastNameProperty = BindableProperty.Create(
            propertyName: "LastName",
            returnType: typeof(string),
            declaringType: typeof(UserAvatar),
            defaultValue: "Person");

        public string LastName
        {
            get
            {
                return (string)GetValue(LastNameProperty);
            }
            set
            {
                SetValue(LastNameProperty, value);
            }
        }

        /// <summary>
        /// Takes precedence over FirstName and LastName whenever it contains a non-whitespace
        /// character.
        /// </summary>
        public static readonly BindableProperty FullNameProperty = BindableProperty.Create(
            propertyName: "FullName",
            returnType: typeof(string),
            declaringType: typeof(UserAvatar),
            defaultValue: string.Empty);

        public string FullName
        {
            get
            {
                return (string)GetValue(FullNameProperty);
            }
            set
            {
                SetValue(FullNameProperty, value);
            }
        }

        #endregion

        #region Constructors

        public UserAvatar()
        {
            InitializeComponent();

            // Queued to the main thread, so it runs after the constructor returns and reads
            // whatever property values are set by then. Later changes to names, size or
            // IsCurrentUser queue this setup again through OnPropertyChanged.
            Device.BeginInvokeOnMainThread(ApplySetup);
        }

        /// <summary>
        /// Sets the fixed frame layout, then either builds the initials label or hides the control
        /// when SetInitials returns an empty string.
        /// </summary>
        private void ApplySetup()
        {
                HasShadow = false;
                Margin = new Thickness(0, 8);
                HorizontalOptions = LayoutOptions.Center;
                VerticalOptions = LayoutOptions.Center;
                IsClippedToBounds = true;

                var initials = SetInitials();

                if (!string.IsNullOrEmpty(initials))
                {
                    // These keys must hold Color values, because the results are unboxed to Color
                    // without checking whether the lookup succeeded.
                    Application.Current.Resources.TryGetValue("UserAvatarBackgroundColor", out object avatarBackgroundColor);
                    Application.Current.Resources.TryGetValue("OtherUserAvatarBackgroundColor", out object otherAvatarBackgroundColor);
                    this.BackgroundColor = IsCurrentUser ? (Color)avatarBackgroundColor : (Color)otherAvatarBackgroundColor;

                    Application.Current.Resources.TryGetValue("UserAvatarFontColor", out object avatarFontColor);
                    Application.Current.Resources.TryGetValue("OtherUserAvatarFontColor", out object otherAvatarFontColor);
                    // The border takes the current-user background colour even when IsCurrentUser
                    // is false.
                    this.BorderColor = (Color)avatarBackgroundColor;

                    //Initial Label
                    labelControl = new Label
                    {
                        Text = initials.ToUpper(),
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        FontSize = 25,
                        Margin = -20,
                        TextColor = IsCurrentUser ? (Color)avatarFontColor : (Color)otherAvatarFontColor
                    };

                    // Runs after the label is created because it replaces the label's FontSize of
                    // 25. An AvatarSize outside the four handled cases keeps 25.
                    SetAvatarSize();

                    // Replacing Content drops the label left by any earlier run.
                    Content = labelControl;
                    // Set back to visible because an earlier run may have hidden the control when
                    // the names were empty.
                    this.IsVisible = true;
                }
                else
                {
                    this.IsVisible = false;
                }
        }

        /// <summary>
        /// Called for every property change, including the frame's own. Only the five avatar
        /// properties queue another ApplySetup, and properties that ApplySetup itself sets, such as
        /// BackgroundColor or IsVisible, are not among them, so a rebuild does not queue itself
        /// again.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == FirstNameProperty.PropertyName
                || propertyName == LastNameProperty.PropertyName
                || propertyName == FullNameProperty.PropertyName
                || propertyName == AvatarSizeProperty.PropertyName
                || propertyName == IsCurrentUserProperty.PropertyName)
            {
                Device.BeginInvokeOnMainThread(ApplySetup);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// FullName " ada  lovelace king " splits into three words once empty entries are removed
        /// and yields "al" from the first two; "ada" alone yields "a". On the other path, a null or
        /// empty name adds nothing, and two empty names give an empty string, which hides the
        /// avatar. The letters keep their case here, and ApplySetup upper-cases them.
        /// </summary>
        private string SetInitials()
        {
            string firstNameInitial = string.Empty;
            string lastNameInitial = string.Empty;

            if (!string.IsNullOrWhiteSpace(this.FullName))
            {
                string[] names = this.FullName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                firstNameInitial = names[0];
                lastNameInitial = names.Length > 1 ? names[1] : string.Empty;

                // names always has at least one entry here, since FullName contains a
                // non-whitespace character and only spaces are removed by the split.
                return $"{firstNameInitial[0]}{(names.Length > 1 ? lastNameInitial[0].ToString() : "")}";
            }
            else
            {
                firstNameInitial = !string.IsNullOrEmpty(this.FirstName) ? this.FirstName[0].ToString() : string.Empty;
                lastNameInitial = !string.IsNullOrEmpty(this.LastName) ? this.LastName[0].ToString() : string.Empty;

                return $"{firstNameInitial}{lastNameInitial}";
            }
        }

        /// <summary>
        /// Large uses width and height 24, padding 18, corner radius 30 and font size 30. The
        /// smaller sizes scale these down, and Small and ExtraSmall differ only in font size, 15
        /// against 10. With no default case, any other value leaves the earlier size values in
        /// place.
        /// </summary>
        private void SetAvatarSize()
        {
            switch(AvatarSize)
            {
                case Rebrand.Enums.UserAvatarSize.Large:
                    this.WidthRequest = 24;
                    this.HeightRequest = 24;
                    this.CornerRadius = 30;
                    this.Padding = 18;
                    this.labelControl.FontSize = 30;
                    break;
                case Rebrand.Enums.UserAvatarSize.Medium:
                    this.WidthRequest = 16;
                    this.HeightRequest = 16;
                    this.CornerRadius = 20;
                    this.Padding = 12;
                    this.labelControl.FontSize = 20;
                    break;
                case Rebrand.Enums.UserAvatarSize.Small:
                    this.WidthRequest = 12;
                    this.HeightRequest = 12;
                    this.CornerRadius = 15;
                    this.Padding = 9;
                    this.labelControl.FontSize = 15;
                    break;
                case Rebrand.Enums.UserAvatarSize.ExtraSmall:
                    this.WidthRequest = 12;
                    this.HeightRequest = 12;
                    this.CornerRadius = 15;
                    this.Padding = 9;
                    this.labelControl.FontSize = 10;
                    break;
            }
        }

        #endregion

    }
}
