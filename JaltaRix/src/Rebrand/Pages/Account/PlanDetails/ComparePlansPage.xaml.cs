/*
 * Shows three subscription plans in a swipeable carousel and drives an in-app subscription
 * purchase from it. When the page appears it loads subscription info if it is missing and makes
 * sure the purchase service is logged in as the current customer, retrying up to ten times, before
 * it reveals the paywall. A card button runs the delegate stored on that card: either store
 * subscription management or a purchase through PurchasesManager, with a SignalR connection
 * started in the background. Completion arrives through the "PurchaseProcessed" hub message or the
 * processing timer started after the transaction is recorded, and _purchaseProcessed keeps the
 * timer path from finishing twice. Where the user goes next depends on whether the page was opened
 * for an upgrade and from the new flow.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PanCardView.EventArgs;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Interfaces;
using JaltaRix.Pages.Templates;
using JaltaRix.Managers;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Purchases.Results;
using ALRITRA.Core.DTOs.Subscription.Results;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComparePlansPage : BaseSubPage
    {
        /// <summary>
        /// Customer ID that the purchase service currently reports; OnAppearing compares it with
        /// PurchaseHelper's customer ID to decide whether a login is needed.
        /// </summary>
        string _purchaserID;
        /// <summary>
        /// Holds the success flag of the last login whose purchaser ID matched. While it is true,
        /// OnAppearing does not start another login when IDs differ.
        /// </summary>
        bool _loginComplete;

        /// <summary>
        /// When true, no card offers a free trial, the Standard card gets only "Manage plan", the
        /// Premium purchase passes the upgrade flag, and CompletePurchase updates the cached tier
        /// instead of entering the application.
        /// </summary>
        bool _performingUpgrade;
        /// <summary>
        /// Set at the start of CompletePurchase. OnTimerTimeout and OnPurchaseCompleteCallback
        /// check it so a purchase that is already finished neither completes again from the timer
        /// nor starts a new timer.
        /// </summary>
        bool _purchaseProcessed;

        /// <summary>
        /// May be null at construction; OnAppearing then fills it from UserData when
        /// UserSubscriptionEmptyCheck returns true. The card builders read
        /// UserData.UserSubscriptionInfo directly, not this field.
        /// </summary>
        GetUserSubscriptionResponse _subscriptionInfo;

        /// <summary>
        /// Created on first use by PrepareSignalR. It is set back to null when connecting or
        /// disconnecting throws, so the next purchase attempt builds a fresh connection.
        /// </summary>
        ISignalRService _signalRService;

        /// <summary>
        /// Null whenever no processing countdown is running; StopProcessingTimer stops and clears
        /// it, so calling stop more than once does nothing extra.
        /// </summary>
        TerminateAtDeviceTimer _processingTimer;

        /// <summary>
        /// Counts login retries made by OnLoginAttemptFailed. It is never reset, so the cap of ten
        /// covers the page's whole lifetime.
        /// </summary>
        int _loginAttempts = 0;
        bool _isModal;

        /// <summary>
        /// When true, a finished upgrade only pops this page and does not open the
        /// manage-subscription screen.
        /// </summary>
        bool _fromNewFlow = false;

        /// <summary>
        /// The three services are resolved from Startup.ServiceProvider in the constructor and are
        /// not replaced afterwards.
        /// </summary>
        readonly PurchasesApiService _puchasesApiService;

        readonly UserDataManager _userDataManager;
        
        readonly TokenApiService _tokenApiService;

        /// <summary>
        /// Resolves the services, stores the options and builds the carousel. With hideFooter the
        /// footer is hidden and header/footer navigation is never attached.
        /// PurchasesManager.InitForPage is handed this page before InitUI, so the manager already
        /// has the page before any card button can start a purchase.
        /// </summary>
        public ComparePlansPage(GetUserSubscriptionResponse subscriptionInfo, bool performingUpgrade = false, bool isModal = false, bool fromNewFlow = false, bool hideFooter = false) : base()
        {
            InitializeComponent();

            if (hideFooter)
            {
                PageFooter.IsVisible = false;
            }
            else
            {
                AttachNavigation(PageHeader, PageFooter);
            }

            _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();

            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();


            _puchasesApiService = Startup.ServiceProvider.GetService<PurchasesApiService>();

            _subscriptionInfo = subscriptionInfo;
            _performingUpgrade = performingUpgrade;

            _isModal = isModal;
            _fromNewFlow = fromNewFlow;

            PurchasesManager.InitForPage(this);

            InitUI();
        }

        /// <summary>
        /// async void override, so every failure is reported through RaygunHelper and never reaches
        /// the caller. If any earlier step throws, base.OnAppearing is skipped for that appearance.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // Subscription info is only fetched when the constructor received none; the bool
                // passed to UserSubscriptionEmptyCheck is forwarded unchanged.
                if (_subscriptionInfo == null)
                {
                    if (await _userDataManager.UserSubscriptionEmptyCheck(false))
                    {
                        _subscriptionInfo = UserData.UserSubscriptionInfo;
                    }
                }

                _purchaserID = DependencyService.Get<IRevenueCatService>().GetCurrentRCUserID();

                // Example: the service reports ID "A" and PurchaseHelper expects "B", so Login is
                // started with OnLoginComplete as its callback. If both report "B",
                // OnLoginComplete runs at once with success true and shows the paywall without a
                // login.
                if (_purchaserID != PurchaseHelper.GetPurchaseCustomerID())
                {
                    if (!_loginComplete)
                    {
                        DependencyService.Get<IRevenueCatService>().Login(OnLoginComplete);
                    }
                }
                else
                {
                    OnLoginComplete(true, _purchaserID);
                }

                base.OnAppearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Public hook that only toggles the popup spinner: true shows it with empty text, false
        /// clears it.
        /// </summary>
        public void SetUIPurchaseState(bool value)
        {
            if (value)
            {
                ShowPopupLoadingSpinner("");
            }
            else
            {
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// A login counts only when the returned ID equals the expected customer ID and success is
        /// true. Any mismatch or failure goes to the retry path. string.Equals treats two null IDs
        /// as equal.
        /// </summary>
        void OnLoginComplete(bool success, string purchaserId)
        {
            try
            {
                if (string.Equals(purchaserId, PurchaseHelper.GetPurchaseCustomerID()))
                {
                    _loginComplete = success;

                    if (_loginComplete)
                    {
                        ShowPaywall();

                        // The stored ID is updated after the paywall is asked to show, so the next
                        // OnAppearing compares against the logged-in ID.
                        _purchaserID = purchaserId;
                    }
                    else
                    {
                        OnLoginAttemptFailed();
                    }
                }
                else
                {
                    OnLoginAttemptFailed();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // Clearing the flag after an exception lets the next OnAppearing start a fresh
                // login when IDs differ.
                _loginComplete = false;
            }
        }

        void ShowPaywall()
        {
            try
            {
                // The visibility change is posted to the main thread because this method is
                // reached from the login callback as well as from OnAppearing.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Paywall.IsVisible = true;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void OnLoginAttemptFailed()
        {
            // With the counter starting at 0, retries run while it is 0 through 9. That allows at
            // most ten retries after the first login, and after that the paywall stays hidden.
            if (_loginAttempts < 10)
            {
                _loginAttempts++;

                DependencyService.Get<IRevenueCatService>().Login(OnLoginComplete);
            }
        }

        async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            // The header's back button just pops this page; no purchase state is reset here.
            await PopPageAsync();
        }

        void InitUI()
        {
            // PlanCardLoader gets the page as root and, through parentValues, the template, the
            // carousel and the page. The template's factory is the loader's LoadDataTemplate
            // method.
            var cardLoader = new PlanCardLoader { root = this };
            var cardTemplate = new DataTemplate(cardLoader.LoadDataTemplate);
            cardLoader.parentValues = new object[] { cardTemplate, PaywallCarousel, this };
            PaywallCarousel.ItemTemplate = cardTemplate;

            // The items and the initial Premium selection are posted together, so the carousel
            // shows index 0 with the Premium indicator once the cards exist.
            Device.BeginInvokeOnMainThread(() =>
            {
                PaywallCarousel.ItemsSource = BuildPaywallCards(_performingUpgrade);

                PremiumSelected(true);
            });
        }

        /// <summary>
        /// Turns the Free and Standard indicator lines off and the Premium line on. When scroll is
        /// true, the carousel is also moved to the Premium card at index 0.
        /// </summary>
        void PremiumSelected(bool scroll = false)
        {
            try
            {
                SetFreeIndicatorSelected(false);
                SetStandardIndicatorSelected(false);
                SetPremiumIndicatorSelected(true);

                // Indicator taps and InitUI pass true to move the carousel. ItemAppeared passes
                // false, since the carousel is already showing that card.
                if (scroll)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        PaywallCarousel.SelectedIndex = 0;
                    });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void FreeSelected(bool scroll = false)
        {
            try
            {
                SetFreeIndicatorSelected(true);
                SetStandardIndicatorSelected(false);
                SetPremiumIndicatorSelected(false);

                if (scroll)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        // Index 2 is the Free card because BuildPaywallCards adds Premium,
                        // Standard, then Free.
                        PaywallCarousel.SelectedIndex = 2;
                    });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void StandardSelected(bool scroll = false)
        {
            try
            {
                SetFreeIndicatorSelected(false);
                SetStandardIndicatorSelected(true);
                SetPremiumIndicatorSelected(false);

                if (scroll)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        // Index 1 is the Standard card, the second one added by BuildPaywallCards.
                        PaywallCarousel.SelectedIndex = 1;
                    });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The card is taken from the button's BindingContext, and its ButtonAction is invoked. The
        /// builders set that delegate to PurchaseStandardSubscription or
        /// PrePurchasePremiumSubscription. A button without a PaywallCard context throws, and the
        /// catch reports it.
        /// </summary>
        void CardActionButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button senderElement = sender as Button;
                StackLayout cardContainer = senderElement?.Parent as StackLayout;
                PaywallCard card = senderElement?.BindingContext as PaywallCard;

                card.ButtonAction.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// SecondaryButtonAction is ManageSubscription on every card that shows a secondary button.
        /// </summary>
        void CardSecondaryActionButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button senderElement = sender as Button;
                StackLayout cardContainer = senderElement.Parent as StackLayout;
                PaywallCard card = senderElement?.BindingContext as PaywallCard;

                card.SecondaryButtonAction.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void PaywallCarousel_ItemAppeared(PanCardView.CardsView view, ItemAppearedEventArgs args)
        {
            // Keeps the indicator lines in step with swiping, using the same index order as
            // BuildPaywallCards; any other index changes nothing.
            switch (args.Index)
            {
                case 0://Premium
                    PremiumSelected();
                    break;
                case 1://Standard
                    StandardSelected();
                    break;
                case 2://Free
                    FreeSelected();
                    break;
            }
        }

        void FreeIndicator_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Tapping an indicator moves the carousel as well, which then raises ItemAppeared
                // and sets the same indicator again.
                FreeSelected(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void StandardIndicator_Tapped(object sender, EventArgs e)
        {
            try
            {
                StandardSelected(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void PremiumIndicator_Tapped(object sender, EventArgs e)
        {
            try
            {
                PremiumSelected(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Each of the three setters posts its change to the main thread. The *Selected methods
        /// call them in a fixed order with exactly one true, so one underline stays visible.
        /// </summary>
        public void SetFreeIndicatorSelected(bool value)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                FreeSelectedLine.IsVisible = value;
            });
        }

        public void SetStandardIndicatorSelected(bool value)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                StandardSelectedLine.IsVisible = value;
            });
        }

        public void SetPremiumIndicatorSelected(bool value)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                PremiumSelectedLine.IsVisible = value;
            });
        }

        /// <summary>
        /// The insertion order fixes the carousel indexes: Premium 0, Standard 1, Free 2. The
        /// builders read _performingUpgrade from the field.
        /// </summary>
        ObservableCollection<PaywallCard> BuildPaywallCards(bool performingUpgrade)
        {
            ObservableCollection<PaywallCard> paywallCards = new ObservableCollection<PaywallCard>
            {
                BuildPremiumPlanCard(),
                BuildStandardPlanCard(),
                BuildFreePlanCard()
            };

            return paywallCards;
        }

        /// <summary>
        /// The Free card never gets a primary action button; its only button is "Manage plan". It
        /// is marked selected when the user's subscription info says they have no subscription.
        /// </summary>
        PaywallCard BuildFreePlanCard()
        {
            PaywallCard card = new PaywallCard
            {
                TitleText = "Free",
                PriceText = "Free",
                PriceSubText = "Yes, really. It's free.",
                AccessPillText = "Website access only",
                AccessPillColor = Color.FromHex("#d1d1dc")
            };

            //Show Free Trial, as long as we aren't software upgrading
            if (UserData.UserSubscriptionInfo != null && !_performingUpgrade)
            {
                // Eligibility is copied only when subscription info exists and this is not an
                // upgrade; otherwise ShowFreeTrial keeps its default.
                card.ShowFreeTrial = UserData.UserSubscriptionInfo.IsFreeTrialEligible;
            }

            if (UserData.UserSubscriptionInfo != null && !UserData.UserSubscriptionInfo.HasSubscription)
            {
                card.ShowSelected = true;
            }

            card.ShowSecondaryActionButton = true;
            card.SecondaryActionButtonText = "Manage plan";
            card.SecondaryButtonAction = ManageSubscription;

            card.FeatureItems = new ObservableCollection<PaywallCardFeature>();

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Send and receive messages",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Create Shared Calendar events",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Receive payments",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Receive Recorded phone calls",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "and more....",
            });

            return card;
        }

        /// <summary>
        /// Outside an upgrade the primary button always buys Standard, and only its text depends on
        /// trial eligibility. During an upgrade there is no purchase button, only "Manage plan".
        /// </summary>
        PaywallCard BuildStandardPlanCard()
        {
            PaywallCard card = new PaywallCard
            {
                TitleText = "Standard",
                PriceText = "$9.99/mo",
                PriceSubText = "per subscription",
                AccessPillText = "Website + mobile app access",
                AccessPillColor = Color.FromHex("#f5ee77")
            };

            //Show Free Trial, as long as we aren't software upgrading
            if (UserData.UserSubscriptionInfo != null && !_performingUpgrade)
            {
                card.ShowFreeTrial = UserData.UserSubscriptionInfo.IsFreeTrialEligible;
            }

            if (!_performingUpgrade)
            {
                if (card.ShowFreeTrial)
                {
                    card.ActionButtonText = "Start 30-day free trial";
                    card.ShowActionButton = true;
                    card.ButtonAction = PurchaseStandardSubscription;
                }
                else
                {
                    card.ActionButtonText = "Upgrade to Standard";
                    card.ShowActionButton = true;
                    card.ButtonAction = PurchaseStandardSubscription;
                }
            }
            else
            {
                // Example: during an upgrade with ActiveSubscription.Tier equal to 1, the Standard
                // card is marked selected and gets the "Current plan" banner. With Tier 2 or no
                // active subscription it gets neither.
                if (UserData.ActiveSubscription != null && UserData.ActiveSubscription.Tier == 1)
                {
                    card.ShowSelected = true;
                    card.CardBannerText = "Current plan";
                }

                card.ShowSecondaryActionButton = true;
                card.SecondaryActionButtonText = "Manage plan";
                card.SecondaryButtonAction = ManageSubscription;
            }

            card.FeatureItems = new ObservableCollection<PaywallCardFeature>();

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "All Free features plus:",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Create Info Library cards",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Receive Recorded video calls",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Receive video voicemails",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Access to unlimited PDF Records",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Store and share files in the Vault",
            });

            return card;
        }

        /// <summary>
        /// The primary button always leads to the confirmation dialog first. A Tier 2 active
        /// subscription replaces it with "Manage plan" and a "Current plan" banner.
        /// </summary>
        PaywallCard BuildPremiumPlanCard()
        {
            PaywallCard card = new PaywallCard
            {
                TitleText = "Premium",
                PriceText = "$24.99/mo",
                PriceSubText = "per subscription",
                AccessPillText = "Website + mobile app access",
                AccessPillColor = Color.FromHex("#f5ee77")
            };

            //Show Free Trial
            if (UserData.UserSubscriptionInfo != null && !_performingUpgrade)
            {
                card.ShowFreeTrial = UserData.UserSubscriptionInfo.IsFreeTrialEligible;
            }

            // Enabled before the trial and tier checks; the Tier 2 branch below turns it back off.
            card.ShowActionButton = true;

            if (card.ShowFreeTrial)
            {
                card.ActionButtonText = "Start 30-day free trial";
            }
            else
            {
                card.ActionButtonText = "Upgrade to Premium";
            }

            card.ButtonAction = PrePurchasePremiumSubscription;

            if (UserData.ActiveSubscription != null && UserData.ActiveSubscription.Tier == 2)
            {
                card.ShowSelected = false;
                card.ShowActionButton = false;

                card.ShowSecondaryActionButton = true;
                card.SecondaryActionButtonText = "Manage plan";
                card.SecondaryButtonAction = ManageSubscription;
                card.CardBannerText = "Current plan";
            }

            card.FeatureItems = new ObservableCollection<PaywallCardFeature>();

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "All Standard and Free features plus:",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Make Recorded phone and video calls",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Send and receive payments",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "120 calling minutes per month",
            });

            card.FeatureItems.Add(new PaywallCardFeature()
            {
                FeatureText = "Access to all calling transcripts and recordings",
            });

            return card;
        }

        /// <summary>
        /// Tracks the trial CTA when the user is eligible. It then builds a platform purchase that
        /// never uses the upgrade flag, prepares the purchase attempt, and starts the store
        /// purchase only when that setup returns true. On platforms other than iOS and Android no
        /// purchase is built before setup. Any exception resets the attempt and shows the generic
        /// error.
        /// </summary>
        void PurchaseStandardSubscription()
        {
            try
            {
                if (UserData.UserSubscriptionInfo.IsFreeTrialEligible)
                {
                    _eventTrackingService.TrackFreeTrialCtaUpgrade();
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    PurchasesManager.CreateAppleSubscriptionPurchase(false, "standard_package", "com.dranevel.subscription.tier1");
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    PurchasesManager.CreateAndroidSubscriptionPurchase(false, "standard_package", "com.dranevel.subscription.tier1");
                }

                bool success = PurchasesManager.SetupSubscriptionPurchaseAttempt();

                // SetupSignalR returns without waiting, so the hub connection is still being set
                // up while PerformPurchase starts. It runs even when setup returned false.
                SetupSignalR();

                if (success)
                {
                    PurchasesManager.PerformPurchase();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                PurchasesManager.CurrentPurchase_ResetAttempt();
                ShowGenericErrorAlert();
            }
        }

        /// <summary>
        /// Public wrapper that lets code outside the page show the base page's generic error alert.
        /// </summary>
        public void ShowBaseGenericErrorAlert()
        {
            ShowGenericErrorAlert();
        }

        /// <summary>
        /// Shows a confirmation about verifying phone numbers before a Premium purchase; if the
        /// user declines, nothing else happens.
        /// </summary>
        async void PrePurchasePremiumSubscription()
        {
            ConfirmConfig confirm = new ConfirmConfig
            {
                Title = "Get the most out of Premium",
                Message = "To get the most out of our Premium Plan with Accountable Calling, both you and your co-parent need to verify your phone number and enable phone and/or video calling in your account settings. These settings can be updated at any time. We will never share your phone number with your co-parent.",
            };

            bool agreement = await UserDialogs.Instance.ConfirmAsync(confirm);

            if (agreement)
            {
                PurchasePremiumSubscription();
            }
        }

        /// <summary>
        /// Same steps as the Standard purchase, except that it passes _performingUpgrade and the
        /// premium package and product identifiers to PurchasesManager.
        /// </summary>
        void PurchasePremiumSubscription()
        {
            try
            {
                if (UserData.UserSubscriptionInfo.IsFreeTrialEligible)
                {
                    _eventTrackingService.TrackFreeTrialCtaUpgrade();
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    PurchasesManager.CreateAppleSubscriptionPurchase(_performingUpgrade, "premium_package", "com.dranevel.subscription.tier2");
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    PurchasesManager.CreateAndroidSubscriptionPurchase(_performingUpgrade, "premium_package", "com.dranevel.subscription.tier2");
                }

                bool success = PurchasesManager.SetupSubscriptionPurchaseAttempt();

                SetupSignalR();

                if (success)
                {
                    PurchasesManager.PerformPurchase();
                }
            }
            catch (Exception ex)
            {
                PurchasesManager.CurrentPurchase_ResetAttempt();
                RaygunHelper.SendInBackground(ex);
                ShowGenericErrorAlert();
            }
        }

        /// <summary>
        /// Handler registered for the "PurchaseProcessed" hub message, and the transaction ID it
        /// receives is ignored. CompletePurchase catches its own errors, so this catch only sees
        /// failures thrown before that method's first await.
        /// </summary>
        void SubscriptionProcessed(string transactionId)
        {
            try
            {
                CompletePurchase();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                StopProcessingTimer();
                _mainNavigationService.EnterApplication();
            }
        }

        void StartProcessingTimer()
        {
            try
            {
                // Example: the timer ticks every second with an empty action, has a deadline 30
                // seconds from now, and takes OnTimerTimeout as its final callback. If setting it
                // up throws, the spinner is cleared and the app is entered without waiting.
                ShowPopupLoadingSpinner("Processing");

                _processingTimer = new TerminateAtDeviceTimer(TimeSpan.FromSeconds(1), DateTime.Now.AddSeconds(30), () => { }, OnTimerTimeout);

                _processingTimer.Start();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
                _mainNavigationService.EnterApplication();
            }
        }

        void StopProcessingTimer()
        {
            if (_processingTimer != null)
            {
                _processingTimer.Stop();
                _processingTimer = null;
            }
        }

        /// <summary>
        /// The timer is stopped first. The purchase is completed here only if the hub message has
        /// not already done it; for instance, a message arriving after 12 seconds sets
        /// _purchaseProcessed and stops the timer itself.
        /// </summary>
        void OnTimerTimeout()
        {
            try
            {
                StopProcessingTimer();

                if (!_purchaseProcessed)
                {
                    CompletePurchase();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
                _mainNavigationService.EnterApplication();
            }            
        }

        /// <summary>
        /// Marks the purchase processed and stops the timer before navigating. A new purchase pops
        /// the page and enters the application. An upgrade writes Tier 2 and the premium product ID
        /// into the cached ActiveSubscription, pops the page, and opens manage subscription unless
        /// the page came from the new flow.
        /// </summary>
        async void CompletePurchase()
        {
            try
            {
                _purchaseProcessed = true;

                StopProcessingTimer();

                if (!_performingUpgrade)
                {
                    ClearPopupLoadingSpinner();

                    await PopPageAsync();

                    _mainNavigationService.EnterApplication();
                }
                else
                {
                    ClearPopupLoadingSpinner();

                    UserData.ActiveSubscription.Tier = 2;
                    UserData.ActiveSubscription.ProductId = "com.dranevel.subscription.tier2";

                    await PopPageAsync();

                    if (!_fromNewFlow)
                    {
                        _mainNavigationService.NavigateToManageSubscription();
                    }
                }

                // Disconnecting runs on the thread pool with ConfigureAwait(false), so the rest of
                // this method does not resume on the UI context.
                await Task.Run(
                    async () =>
                    {
                        await DisconnectSignalR();
                    }).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Fire-and-forget; PrepareSignalR catches and reports its own failures, so nothing is
        /// awaited or observed here.
        /// </summary>
        void SetupSignalR()
        {
            Task.Run(
                async () =>
                {
                    await PrepareSignalR();
                });
        }

        async Task PrepareSignalR()
        {
            try
            {
                // Only the first call connects. Later calls do nothing while a service instance
                // exists, which keeps the message handler from being registered twice.
                if (_signalRService == null)
                {
                    _signalRService = DependencyService.Get<ISignalRService>();

                    // The hub address is AppSettings.SignalRHubBaseUrl followed by the mobile hub
                    // path, and it is set before Connect.
                    _signalRService?.SetHub(AppSettings.SignalRHubBaseUrl + "/hubs/mobilesignalrhub");

                    await _signalRService?.Connect();

                    // The handler is registered after the connection is open.
                    _signalRService?.OnMessageReceived("PurchaseProcessed", SubscriptionProcessed);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                _signalRService = null;
            }
        }

        /// <summary>
        /// Disconnects the current service when there is one. On failure the field is cleared so
        /// PrepareSignalR creates a new instance on the next attempt.
        /// </summary>
        async Task DisconnectSignalR()
        {
            try
            {
                if (_signalRService != null)
                {
                    await _signalRService.Disconnect();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                _signalRService = null;
            }
        }

        /// <summary>
        /// Public callback given the store result. A non-null error is only reported and processing
        /// goes on. A cancellation resets the attempt. An empty transaction ID resets it and shows
        /// an alert. Otherwise the transaction is recorded and completion waits on the timer or hub
        /// message.
        /// </summary>
        public async void OnPurchaseCompleteCallback(string transactionId, bool cancelled, Exception error)
        {
            try
            {
                if (error != null)
                {
                    RaygunHelper.SendInBackground(error);
                }

                if (cancelled)
                {
                    PurchasesManager.CurrentPurchase_ResetAttempt();
                    return;
                }

                if (!string.IsNullOrEmpty(transactionId))
                {
                    // The insert is awaited before the timer starts, so the 30-second countdown
                    // begins only after the API call returns.
                    InsertPurchaseResult purchaseResult = await Task.Run(async () => await _puchasesApiService.InsertPurchaseAsync(transactionId));

                    if (!_purchaseProcessed)
                    {
                        StartProcessingTimer();
                    }

                    var offering = PurchasesManager.CurrentPurchase_GetProductID();

                    // The product ID of the current purchase is sent to the tracking service on a
                    // background thread, and only when it is non-empty.
                    if (!string.IsNullOrEmpty(offering))
                    {
                        await Task.Run(
                            () =>
                            {
                                DependencyService.Get<IAdjustService>().TrackSubscriptionUpgrade(offering);
                            });
                    }
                }
                else
                {
                    PurchasesManager.CurrentPurchase_ResetAttempt();
                    ShowErrorAlert("Subscription Purchase Error", "There was an issue attempting the transaction.");
                }
            }
            catch (Exception ex)
            {
                // The transaction ID, user ID and cancel flag are attached to the exception data
                // before reporting, and then the page is popped after the alert.
                ex.Data.Add("TransactionID", transactionId);
                ex.Data.Add("UserID", AppSettings.UserID);
                ex.Data.Add("Canceled", cancelled);

                RaygunHelper.SendInBackground(ex);

                ShowErrorAlert("Subscription Purchase Error", "There was an issue attempting the transaction.");

                await PopPageAsync();
            }
        }

        /// <summary>
        /// Shows a store-specific sign-in hint; other platforms show nothing.
        /// </summary>
        public void OnPurchaseFailedCallback()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    ShowErrorAlert("Purchase Error", "There was an issue attempting the transaction. Please make sure you are signed in to the App Store and try again.");
                    break;

                case Device.Android:
                    ShowErrorAlert("Purchase Error", "There was an issue attempting the transaction. Please make sure you are signed in to Google Play and try again.");
                    break;
            }
        }

        /// <summary>
        /// Opens the platform store's subscription management through Launcher.TryOpenAsync; other
        /// platforms do nothing.
        /// </summary>
        void ManageSubscription()
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    ManageSubscriptioniOS();
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    ManageSubscriptionAndroid();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void ManageSubscriptioniOS()
        {
            try
            {
                await Launcher.TryOpenAsync("itms-apps://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void ManageSubscriptionAndroid()
        {
            try
            {
                await Launcher.TryOpenAsync("https://play.google.com/store/account/subscriptions");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task GoToWebsite()
        {
            // Example: a token "a+b/c" is URL-encoded to "a%2Bb%2Fc" and appended as the "z" query
            // value of the account settings URL.
            var tempToken = await _tokenApiService.GetTempWebTokenAsync();

            if (tempToken.Success)
            {
                var encodedToken = System.Net.WebUtility.UrlEncode(tempToken.AuthToken);

                string url = AppSettings.WebsiteAccountSettingsUrl + "?z=" + encodedToken;

                var options = new BrowserLaunchOptions()
                {

                };

                var openResult = await Browser.OpenAsync(new Uri(url), options);

                // The same alert is shown whether the browser could not open the URL or the
                // temporary token request failed.
                if (!openResult)
                {
                    AlertConfig alertConfig = new AlertConfig
                    {
                        Title = "Manage Subscription",
                        Message = "Your current subscription cannot be managed on this App. Please use the DraneVel website."
                    };

                    UserDialogs.Instance.Alert(alertConfig);
                }
            }
            else
            {
                AlertConfig alertConfig = new AlertConfig
                {
                    Title = "Manage Subscription",
                    Message = "Your current subscription cannot be managed on this App. Please use the DraneVel website."
                };

                UserDialogs.Instance.Alert(alertConfig);
            }
        }

        /// <summary>
        /// On iOS the pricing page opens through IAttachmentDownloader.OpenUrl; other platforms
        /// push a WebViewPopup titled "Pricing". Failures are only reported.
        /// </summary>
        async void SeeFullPrice_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl("https://www.plans-site.example/pricing");
                }
                else
                {
                    await PushPageAsync(new WebViewPopup("https://www.plans-site.example/pricing", "Pricing"), false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
