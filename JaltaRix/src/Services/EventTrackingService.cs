/*
 * Sends analytics events and customer identity to the Exponea SDK. Init registers the SDK in the
 * Xamarin.Forms DependencyService and configures it, and every other method fetches it from there
 * again, so Init has to run before any of them. Identify and Unidentify switch the tracked
 * customer between a known user and an anonymous cookie, and GetCookie reads that cookie. The many
 * Track* wrappers each build a typed property object, wrap it in an event keyed either by the user
 * ID or by the cookie, and hand it to TrackEvent. TrackEvent flattens the properties into a
 * dictionary, drops nulls, tracks the event and flushes. The only mutable state is the last
 * navigation location, which is used to skip repeated navigation events.
 */
using Acr.UserDialogs;
using AutoMapper;
using Exponea;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using JaltaRix.Data;
using JaltaRix.Models;
using JaltaRix.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using ALRITRA.Core.Models.EventTracking;
using ALRITRA.Core.Models.EventTracking.Consent;
using ALRITRA.Core.ThirdParty.Bloomreach;
using ALRITRA.Core.Models.EventTracking.AppAction;
using ALRITRA.Core.Models.EventTracking.Signup;

namespace JaltaRix.Services
{
    /// <summary>
    /// Init, Identify, Unidentify and TrackEvent catch every exception, report it through
    /// RaygunHelper.SendInBackground and return normally, so an SDK failure in those calls never
    /// reaches the caller. GetCookie and the code each wrapper runs before calling TrackEvent have
    /// no such guard.
    /// </summary>
    public class EventTrackingService : IEventTrackingService
    {
        /// <summary>
        /// Starts as the empty string, so a first navigation to an empty location is skipped as a
        /// repeat. The value lives per instance, and nothing in this class resets it, including
        /// Unidentify.
        /// </summary>
        private string _previousLocation = string.Empty;

        /// <summary>
        /// Call once at startup before any other member. Every other method resolves IExponeaSdk
        /// through DependencyService.Get, which depends on the registration made here.
        /// </summary>
        public void Init()
        {
            try
            {
                // Setup our dependency for Bloomreach
                DependencyService.Register<IExponeaSdk, ExponeaSdk>();
                // Resolves the implementation registered on the previous line, so the Configure
                // call below acts on the same SDK object the other methods later retrieve.
                var exponea = DependencyService.Get<IExponeaSdk>();

                // The token and API key come from AppSettings and are passed with a fixed base
                // URL. AutomaticSessionTracking lets the SDK open and close sessions itself, using
                // the SessionTimeout chosen below.
                var configuration = new Configuration(
                    AppSettings.BloomreachToken,
                    AppSettings.BloomreachApiKey,
                    "https://cdp.coparent-app.example")
                {
                    AutomaticSessionTracking = true,
                };

                // Only Android (120) and iOS (180) get an explicit timeout. On any other
                // RuntimePlatform, SessionTimeout keeps whatever value the Configuration
                // constructor gave it.
                if (Device.RuntimePlatform == Device.Android)
                {
                    configuration.SessionTimeout = 120; // Seconds
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    configuration.SessionTimeout = 180; // Seconds
                }

                // Our Android specific settings to get the notification to show
                configuration.AndroidConfiguration = new AndroidConfiguration(
                    true,
                    null,
                    null,
                    "Marketing Push Notifications",
                    "Marketing Push Notifications",
                    "tp_marketing",
                    3);

                // Our iOs specific settings to get it to work
                configuration.iOSConfiguration = new iOSConfiguration(
                    defaultPresentationOptions: null,
                    appGroup: "group.com.dranevel.iosappgroup");

                // Configure runs only after both platform-specific configurations are attached. An
                // exception thrown by any earlier step skips this call and leaves the SDK
                // unconfigured, and the catch below reports it.
                exponea.Configure(configuration);
            }
            catch (Exception e)
            {
                // Reports and swallows the error so app startup continues even if tracking could
                // not be set up. Later tracking calls will then fail inside their own catch blocks
                // or act on an unconfigured SDK.
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Returns the SDK's current customer cookie. That value changes after Identify and after
        /// Unidentify, so callers should read it at the moment they need it rather than caching it.
        /// </summary>
        public string GetCookie()
        {
            // There is no try block here. An exception from resolving the SDK or reading the
            // cookie propagates to the caller, and that includes the early signup trackers that
            // call GetCookie.
            var exponea = DependencyService.Get<IExponeaSdk>();

            return exponea.CustomerCookie;
        }

        /// <summary>
        /// Links the current device cookie to the logged-in user. AppSettings.Username serves as
        /// the customer identifier given to the constructor, as the email attribute, and as an
        /// external ID.
        /// </summary>
        public void Identify(bool matched)
        {
            try
            {
                var exponea = DependencyService.Get<IExponeaSdk>();

                // Because matched is converted with bool.ToString, the attribute holds the string
                // "True" or "False", not a boolean. The email attribute repeats the username.
                var customer = new Customer(AppSettings.Username)
                {
                    ["matched"] = matched.ToString(),
                    ["email"] = AppSettings.Username
                };

                // Clearing first guarantees that only the two IDs added next are sent, whatever
                // the Customer constructor may already have placed in ExternalIds.
                customer.ExternalIds.Clear();
                // The numeric or GUID UserID is stored as a string. The username is sent a second
                // time under its own key, so the customer can be matched on either ID.
                customer.ExternalIds.Add("dranevel_id", AppSettings.UserID.ToString());
                customer.ExternalIds.Add("email_id", AppSettings.Username);

                // Set our user based on their email, this potentially changes their cookieId
                exponea.IdentifyCustomer(customer);
            }
            catch (Exception e)
            {
                // A failed identify is reported and swallowed. The SDK keeps tracking under the
                // previous, possibly anonymous, cookie.
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Drops the link to the current user. After this call, GetCookie returns the freshly
        /// generated anonymous cookie, which is the value the cookie-keyed signup events use.
        /// </summary>
        public void Unidentify()
        {
            try
            {
                // As in the other guarded methods, a failure to resolve the SDK lands in the catch
                // rather than reaching the caller.
                var exponea = DependencyService.Get<IExponeaSdk>();

                // Clear our cookie ID in preparation for a new app login, new cookieId automatically generated
                exponea.Anonymize();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Shared sink for every event in this class. It converts eventObject.Properties into a
        /// plain attribute map, builds an SDK Event named by EventType, tracks it, and optionally
        /// flushes. Any exception anywhere in these steps is reported and the event is dropped.
        /// </summary>
        public void TrackEvent<T>(BloomreachEvent<T> eventObject, bool autoFlush = false)
        {
            try
            {
                // The JSON round trip turns any typed properties object into a string-keyed
                // dictionary. Keys are whatever names Newtonsoft emits, so JsonProperty attributes
                // on the model decide them. Nested objects come back as JSON token objects rather
                // than their original types.
                var options = Newtonsoft.Json.JsonConvert.SerializeObject(eventObject.Properties);

                // If Properties is null, it serializes to "null" and this call returns null, so
                // the loop below throws and the catch reports it.
                var properties = JsonConvert.DeserializeObject<Dictionary<string, object>>(options);

                // A separate map is built because entries are filtered. Only non-null values are
                // copied, so a property left unset is omitted from the event instead of being sent
                // as an empty attribute.
                Dictionary<string, object> formattedProperties = new Dictionary<string, object>();

                foreach (KeyValuePair<string, object> pair in properties)
                {
                    // For example, TrackSignupVerifyEmail sets only Step and Action. Field is then
                    // sent only if its serialized value is not null.
                    if (pair.Value != null)
                    {
                        formattedProperties.Add(pair.Key, pair.Value);
                    }
                }

                // EventType comes from the event wrapper class, such as ConsentEvent,
                // AppActionEvent or SignupEvent. The filtered map becomes the event's attributes.
                var exponeaEvent = new Event(eventObject.EventType)
                {
                    Attributes = formattedProperties
                };

                var exponea = DependencyService.Get<IExponeaSdk>();
                exponea.Track(exponeaEvent);

                // Flush pushes queued events immediately instead of waiting for the SDK's own
                // upload. Every wrapper in this class passes true, so each tracked action triggers
                // a flush.
                if (autoFlush)
                {
                    exponea.Flush();
                }
            }
            catch (Exception e)
            {
                // The event is lost at this point; nothing retries it.
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Records an accepted consent for the logged-in user. The action is always Accept and the
        /// validity is always Unlimited. The category string is passed through unchanged, so the
        /// caller decides the category name.
        /// </summary>
        public void TrackConsent(string consentCategory)
        {
            var eventProperties = new MobileConsentEventProperties()
            {
                ValidUntil = ConsentEventValidUntil.Unlimited,
                Action = ConsentEventActions.Accept,
                Category = consentCategory
            };

            var trackingEvent = new ConsentEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Tracks a screen change, but only when the location differs from the last one tracked by
        /// this instance. For example, the sequence A, A, B, A sends A, B, A.
        /// </summary>
        public void TrackAppNavigation(string toLocation)
        {
            // The comparison is ordinal string equality, so locations that differ only in case
            // count as different.
            if (toLocation == _previousLocation)
            {
                // Do not track the same location twice in a row.
                return;
            }

            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.Navigation,
                Feature = toLocation
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);

            // The location is updated after TrackEvent returns. Because TrackEvent swallows its
            // own errors, a failed send still counts as the previous location, and an immediate
            // repeat is skipped.
            _previousLocation = toLocation;
        }

        /// <summary>
        /// This method and the app-action wrappers after it differ only in their Name and Feature
        /// pair. Each is keyed by AppSettings.UserID and flushed immediately.
        /// </summary>
        public void TrackCreatedCalendarEntry()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CreatedEntry,
                Feature = AppActionEventFeatures.Calendar
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackCreatedJournalEntry()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CreatedEntry,
                Feature = AppActionEventFeatures.Journal
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Card and tab creation both use the Infolibrary feature. Only Name distinguishes them.
        /// </summary>
        public void TrackCreatedCard()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CreatedCard,
                Feature = AppActionEventFeatures.Infolibrary
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackCreatedTab()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CreatedTab,
                Feature = AppActionEventFeatures.Infolibrary
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }
        public void TrackVideoCallCompleted()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.VideoCompleted,
                Feature = AppActionEventFeatures.Calling
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackItemUploaded()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.ItemUploaded,
                Feature = AppActionEventFeatures.Vault
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// CtaUpgrade is reused with Messaging, Calling, Payments and Settings features, so Feature
        /// is the only attribute that tells these upgrade prompts apart in the data.
        /// </summary>
        public void TrackMessagesCtaUpgrade()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CtaUpgrade,
                Feature = AppActionEventFeatures.Messaging
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackCreatedConversation()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CreatedConversation,
                Feature = AppActionEventFeatures.Messaging
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackCallingCtaUpgrade()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CtaUpgrade,
                Feature = AppActionEventFeatures.Calling
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackPaymentsCtaUpgrade()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CtaUpgrade,
                Feature = AppActionEventFeatures.Payments
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSettingsCtaUpgrade()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CtaUpgrade,
                Feature = AppActionEventFeatures.Settings
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// The phone and video enable and disable names are each sent under two features: Settings
        /// here and Calling in the TrackCalling* methods. The same toggle reached from different
        /// screens is therefore distinguished by Feature alone.
        /// </summary>
        public void TrackSettingsPhoneCallingEnabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.PhoneCallingEnabled,
                Feature = AppActionEventFeatures.Settings
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSettingsPhoneCallingDisabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.PhoneCallingDisabled,
                Feature = AppActionEventFeatures.Settings
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSettingsVideoCallingEnabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.VideoCallingEnabled,
                Feature = AppActionEventFeatures.Settings
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSettingsVideoCallingDisabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.VideoCallingDisabled,
                Feature = AppActionEventFeatures.Settings
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// This is the Calling-feature counterpart of TrackSettingsPhoneCallingEnabled. The Name is
        /// the same and only Feature differs.
        /// </summary>
        public void TrackCallingPhoneCallingEnabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.PhoneCallingEnabled,
                Feature = AppActionEventFeatures.Calling
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackCallingPhoneCallingDisabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.PhoneCallingDisabled,
                Feature = AppActionEventFeatures.Calling
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackCallingVideoCallingEnabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.VideoCallingEnabled,
                Feature = AppActionEventFeatures.Calling
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackCallingVideoCallingDisabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.VideoCallingDisabled,
                Feature = AppActionEventFeatures.Calling
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// The biometrics toggles are recorded as two separate names rather than one name with an
        /// on/off value.
        /// </summary>
        public void TrackSettingsBiometricsEnabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.BiometricsEnabled,
                Feature = AppActionEventFeatures.Settings
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSettingsBiometricsDisabled()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.BiometricsDisabled,
                Feature = AppActionEventFeatures.Settings
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// The menu actions (feedback, beta toggle on and beta toggle off) share the Menu feature
        /// and differ by Name.
        /// </summary>
        public void TrackFeedbackButton()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.FeedbackButton,
                Feature = AppActionEventFeatures.Menu
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackBetaToggleOn()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.BetaToggleOn,
                Feature = AppActionEventFeatures.Menu
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackBetaToggleOff()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.BetaToggleOff,
                Feature = AppActionEventFeatures.Menu
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackFreeTrialCtaUpgrade()
        {
            var eventProperties = new MobileAppActionEventProperties()
            {
                Name = AppActionEventNames.CtaUpgrade,
                Feature = AppActionEventFeatures.Settings
            };

            var trackingEvent = new AppActionEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Signup events from here through TrackSignupAgreeBox are keyed by the cookie returned by
        /// GetCookie. From TrackSignupAgreeAndContinue onward they are keyed by AppSettings.UserID.
        /// Because GetCookie runs before TrackEvent, its exceptions reach the caller.
        /// </summary>
        public void TrackSignupEmailField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 1,
                Field = SignupEventField.Email,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(GetCookie(), eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Only Step and Action are set here, with no Field. Compare the field-completed events,
        /// which set all three.
        /// </summary>
        public void TrackSignupVerifyEmail()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 1,
                Action = SignupEventAction.VerifyEmail
            };

            var trackingEvent = new SignupEvent(GetCookie(), eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Step 2 field events share the FieldCompleted action and are told apart by Field: first
        /// name, last name, password, verify password and agree box.
        /// </summary>
        public void TrackSignupFirstNameField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 2,
                Field = SignupEventField.FirstName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(GetCookie(), eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupLastNameField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 2,
                Field = SignupEventField.LastName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(GetCookie(), eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupPasswordField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 2,
                Field = SignupEventField.Password,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(GetCookie(), eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupVerifyPasswordField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 2,
                Field = SignupEventField.VerifyPassword,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(GetCookie(), eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupAgreeBox()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 2,
                Field = SignupEventField.AgreeBox,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(GetCookie(), eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// This is the first signup event keyed by AppSettings.UserID instead of the cookie, even
        /// though it is still tagged Step 2.
        /// </summary>
        public void TrackSignupAgreeAndContinue()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 2,
                Action = SignupEventAction.AgreeAndContinue
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Step 3 covers MFA and match setup. The MFA phone field uses FieldCompleted, while send,
        /// verify and skip are separate actions without a Field.
        /// </summary>
        public void TrackSignupMfaPhoneNumberField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Field = SignupEventField.MfaPhonenumber,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupSendMfa()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.SendMfa
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupVerifyMfa()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.VerifyMfa
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupSkipMfa()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.SkipMfa
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// The match ID actions (skip, use, verify) and the email alternatives further down are all
        /// tagged Step 3 and differ only by Action.
        /// </summary>
        public void TrackSignupSkipMatchId()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.SkipMatchID
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupUseMatchId()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.UseMatchID
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupVerifyMatchId()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.VerifyMatchID
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupSkipEmail()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.SkipEmail
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupUseEmail()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.UseEmail
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupQuickmatchEmail()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.QuickmatchEmail
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// The sign-out actions carry their step both in Step and in the action name. Step four's
        /// method appears before step three's, but the order of the methods has no effect.
        /// </summary>
        public void TrackSignupStepFourSignout()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 4,
                Action = SignupEventAction.StepFourSignout
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupStepThreeSignout()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 3,
                Action = SignupEventAction.StepThreeSignout
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Step 4 field events record the co-parent's and child's details, again as FieldCompleted
        /// with distinct Field values.
        /// </summary>
        public void TrackSignupCoparentFirstNameField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 4,
                Field = SignupEventField.CoparentFirstName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupCoparentLastNameField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 4,
                Field = SignupEventField.CoparentLastName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupChildFirstNameField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 4,
                Field = SignupEventField.ChildFirstName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupChildDobField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 4,
                Field = SignupEventField.ChildDob,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// The Step 4 actions without a field (set match info, email invite, text invite, copy
        /// match ID) follow.
        /// </summary>
        public void TrackSignupSetMatchInfo()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 4,
                Action = SignupEventAction.SetMatchInfo
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupSendEmailInvite()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 4,
                Action = SignupEventAction.EmailInvite
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupSendTextInvite()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 4,
                Action = SignupEventAction.TextInvite
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupCopyMatchId()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 4,
                Action = SignupEventAction.CopyMatchID
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Step 5 reuses FieldCompleted with the Update* fields, so edits to names and the child's
        /// date of birth are separated from their first entry in step 4 by Field.
        /// </summary>
        public void TrackSignupUpdateFirstName()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Field = SignupEventField.UpdateFirstName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupUpdateLastName()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Field = SignupEventField.UpdateLastName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupUpdateCoparentFirstName()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Field = SignupEventField.UpdateCoparentFirstName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupUpdateCoparentLastName()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Field = SignupEventField.UpdateCoparentLastName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupUpdateChildFirstName()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Field = SignupEventField.UpdateChildFirstName,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackSignupUpdateChildDob()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Field = SignupEventField.UpdateChildDob,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// The Matching* methods send the same Field and Action values as their step 3 signup
        /// counterparts but with Step = 5. Step is therefore the only attribute that separates
        /// matching after signup from matching during it.
        /// </summary>
        public void TrackMatchingMfaPhoneNumberField()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Field = SignupEventField.MfaPhonenumber,
                Action = SignupEventAction.FieldCompleted
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackMatchingSendMfa()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Action = SignupEventAction.SendMfa
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackMatchingVerifyMfa()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Action = SignupEventAction.VerifyMfa
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Copy match ID appears both at Step 4 (TrackSignupCopyMatchId) and here at Step 5.
        /// </summary>
        public void TrackMatchingCopyMatchID()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Action = SignupEventAction.CopyMatchID
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackMatchingVerifyMatchId()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Action = SignupEventAction.VerifyMatchID
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        public void TrackMatchingSkipMatchId()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Action = SignupEventAction.SkipMatchID
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// Account deletion is also sent as a signup event at Step 5, keyed by AppSettings.UserID.
        /// Because of this, UserID must still hold the deleted account's ID when this method is
        /// called.
        /// </summary>
        public void TrackDeletedAccount()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Action = SignupEventAction.DeletedAccount
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }

        /// <summary>
        /// The attempt and the completed deletion are separate actions, so an attempt with no
        /// matching DeletedAccount event marks a deletion that was started but not finished. Both
        /// are flushed immediately.
        /// </summary>
        public void TrackDeleteAccountAttempt()
        {
            var eventProperties = new MobileSignupEventProperties()
            {
                Step = 5,
                Action = SignupEventAction.DeleteAccountAttempt
            };

            var trackingEvent = new SignupEvent(AppSettings.UserID, eventProperties);
            TrackEvent(trackingEvent, true);
        }
    }
}
