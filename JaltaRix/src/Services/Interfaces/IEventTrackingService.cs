/*
 * Declares event tracking built around BloomreachEvent<T>: Init, Identify with a matched flag and
 * its counterpart Unidentify, plus GetCookie, which returns a string. TrackEvent<T> accepts any
 * typed event. Only TrackConsent and TrackAppNavigation take a string, a consent category and a
 * destination. Every other Track method is parameterless, one per fixed action, grouped by area:
 * created content, upgrade calls to action, signup, matching, account deletion, settings toggles
 * and calling toggles.
 */
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace JaltaRix.Services.Interfaces
{
    public interface IEventTrackingService
    {
        string GetCookie();
        void Identify(bool matched);
        void Init();
        /// <summary>
        /// T is the event's type argument, so any BloomreachEvent&lt;T&gt; is accepted; autoFlush
        /// is true only when a caller passes it.
        /// </summary>
        void TrackEvent<T>(BloomreachEvent<T> signupTrackingEvent, bool autoFlush = false);
        void TrackConsent(string consentCategory);
        void TrackAppNavigation(string toLocation);
        void TrackCreatedCalendarEntry();
        void TrackCreatedJournalEntry();
        void TrackCreatedCard();
        void TrackCreatedTab();
        void TrackVideoCallCompleted();
        void TrackItemUploaded();
        void TrackMessagesCtaUpgrade();
        void TrackCreatedConversation();
        void TrackCallingCtaUpgrade();
        void TrackSettingsCtaUpgrade();
        void TrackPaymentsCtaUpgrade();
        void TrackFreeTrialCtaUpgrade();
        /// <summary>
        /// Signup methods run alphabetically from here through TrackSignupVerifyPasswordField, one
        /// per form field or step.
        /// </summary>
        void TrackSignupAgreeAndContinue();
        void TrackSignupAgreeBox();
        void TrackSignupChildDobField();
        void TrackSignupChildFirstNameField();
        void TrackSignupCoparentFirstNameField();
        void TrackSignupCoparentLastNameField();
        void TrackSignupCopyMatchId();
        void TrackSignupEmailField();
        void TrackSignupFirstNameField();
        void TrackSignupLastNameField();
        void TrackSignupMfaPhoneNumberField();
        void TrackSignupPasswordField();
        void TrackSignupQuickmatchEmail();
        void TrackSignupSendEmailInvite();
        void TrackSignupSendMfa();
        void TrackSignupSendTextInvite();
        void TrackSignupSetMatchInfo();
        void TrackSignupSkipEmail();
        void TrackSignupSkipMatchId();
        void TrackSignupSkipMfa();
        void TrackSignupStepFourSignout();
        void TrackSignupUpdateChildDob();
        void TrackSignupUpdateChildFirstName();
        void TrackSignupUpdateCoparentFirstName();
        void TrackSignupUpdateCoparentLastName();
        void TrackSignupUpdateFirstName();
        void TrackSignupUpdateLastName();
        void TrackSignupUseEmail();
        void TrackSignupUseMatchId();
        void TrackSignupVerifyEmail();
        void TrackSignupVerifyMatchId();
        void TrackSignupVerifyMfa();
        void TrackSignupVerifyPasswordField();
        void Unidentify();
        /// <summary>
        /// Matching has its own members that share signup action names (MFA phone field, send and
        /// verify MFA, copy, verify and skip match ID), so the two flows are recorded separately.
        /// </summary>
        void TrackMatchingMfaPhoneNumberField();
        void TrackMatchingSendMfa();
        void TrackMatchingVerifyMfa();
        void TrackMatchingCopyMatchID();
        void TrackMatchingVerifyMatchId();
        void TrackMatchingSkipMatchId();
        void TrackDeleteAccountAttempt();
        void TrackDeletedAccount();
        void TrackSettingsBiometricsEnabled();
        void TrackSettingsBiometricsDisabled();
        void TrackFeedbackButton();
        void TrackBetaToggleOn();
        void TrackBetaToggleOff();
        /// <summary>
        /// Settings and Calling each have an Enabled/Disabled pair for phone calling and for video
        /// calling, eight methods in all; use the pair for the area where the change happens.
        /// </summary>
        void TrackSettingsPhoneCallingEnabled();
        void TrackSettingsPhoneCallingDisabled();
        void TrackSettingsVideoCallingEnabled();
        void TrackSettingsVideoCallingDisabled();
        void TrackCallingPhoneCallingEnabled();
        void TrackCallingPhoneCallingDisabled();
        void TrackCallingVideoCallingEnabled();
        void TrackCallingVideoCallingDisabled();
    }
}
