/*
 * Shows a three-card subscription paywall (Premium, Standard, Free) and drives a store purchase
 * from it. On first appearance the page makes sure the purchases SDK is logged in as the app's
 * customer, retrying failed logins, and only then reveals the paywall. A card button builds a
 * platform purchase through PurchasesManager, opens a SignalR connection and starts the store
 * purchase. When the store reports a transaction, the page records it on the server and waits for
 * either a "PurchaseProcessed" SignalR message or a 30-second timer. Whichever comes first runs
 * CompletePurchase, which enters the app or, when upgrading, pops back.
 */
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using PanCardView.EventArgs;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Subscription.Results;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace JaltaRix.Pages.Subscription
{
	public partial class PurchaseSubscriptionPage : TPControls.BaseContentPage
	{
		/// <summary>
		/// Purchases SDK user ID; compared with PurchaseHelper's customer ID to decide whether a
		/// login is needed.
		/// </summary>
		private string _purchaserID;
		/// <summary>
		/// Set by OnLoginComplete, and only when the returned ID matches the customer ID;
		/// OnAppearing skips a new login once it is true.
		/// </summary>
		private bool _loginComplete;
		private bool _performingUpgrade;
		/// <summary>
		/// Set first thing in CompletePurchase, so a late timer timeout does not complete the
		/// purchase twice and a later store callback does not restart the timer.
		/// </summary>
		private bool _purchaseProcessed;
		private GetUserSubscriptionResponse _subscriptionInfo;
		private readonly PurchasesApiService _puchasesApiService;
		private readonly UserDataManager _userDataManager;

		private ISignalRService _signalRService;
		private TerminateAtDeviceTimer _processingTimer;
		/// <summary>
		/// Counts retries made by OnLoginAttemptFailed; at 10 the page gives up and shows the error
		/// layout.
		/// </summary>
		private int _loginAttempts = 0;
		private bool _isModal;
		/// <summary>
		/// When true, an upgrade finishes by popping the page only, without opening Manage
		/// Subscription.
		/// </summary>
		private bool _fromNewFlow;

		#region Constructor
		/// <summary>
		/// The flags are stored before InitUI because the card builders read _performingUpgrade.
		/// Any exception, including from service lookup, is reported and swallowed, so the page can
		/// still be built half-initialised.
		/// </summary>
		public PurchaseSubscriptionPage(GetUserSubscriptionResponse subscriptionInfo, bool performingUpgrade = false, bool isModal = false, bool fromNewFlow = false) : base(true, false)
		{
			try
			{
                _puchasesApiService = Startup.ServiceProvider.GetService<PurchasesApiService>();
				_userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

                InitializeComponent();
				On<iOS>().SetUseSafeArea(true);
				_subscriptionInfo = subscriptionInfo;
				_performingUpgrade = performingUpgrade;
				_isModal = isModal;
				_fromNewFlow = fromNewFlow;
				InitUI();

                PurchasesManager.InitForPage(this);
            }
            catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		protected async override void OnAppearing()
		{
			try
			{
				// All login and subscription work runs only until the first load is marked
				// complete, so returning to the page does not log in again.
				if (!FirstLoadComplete)
				{
					// With no subscription passed in, the cached user subscription is refreshed
					// and used if the check reports an update; otherwise _subscriptionInfo stays
					// null.
					if (_subscriptionInfo == null)
					{
						var userSubscriptionUpdated = await _userDataManager.UserSubscriptionEmptyCheck();
                        if ( userSubscriptionUpdated)
                        {
                            _subscriptionInfo = UserData.UserSubscriptionInfo;
                        }
                    }

                    _purchaserID = DependencyService.Get<IRevenueCatService>().GetCurrentRCUserID();
					// If the SDK is already logged in as this customer, the login callback is
					// invoked directly so the paywall shows at once; otherwise a login is started
					// with OnLoginComplete as its callback.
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
				}
				base.OnAppearing();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		protected override void DisposeManagedResources()
		{
			// Stops the processing timer before the manager is cleared, so no timeout fires
			// against a torn-down page.
			StopProcessingTimer();
			// The spinner is left up while a store purchase is still being attempted, and cleared
			// only when no attempt is in progress.
			if (PurchasesManager.CurrentPurchase_IsAttemptingPurchase() == false)
			{
				ClearPopupLoadingSpinner();
			}

            PurchasesManager.ClearManager();

            base.DisposeUnmanagedResources();
		}
		#endregion   

		#region Navigation
		private void ExitPage()
		{
			try
			{
                // SignalR is disconnected in the background before navigating away. The pop runs
                // on the main thread and must match how the page was pushed: modal or stack.
                FinalizeCleanup();
                Device.InvokeOnMainThreadAsync(async () =>
                {
                    if (_isModal)
                    {
                        await Navigation.PopModalAsync();
                    }
                    else
                    {
                        await Navigation.PopAsync();
                    }
                });
            }
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true swallows the hardware back button, so the toolbar Close item is the
			// only way out of the page.
			return true;
		}
		#endregion

		protected override void InitUI()
		{
			// The carousel order is Premium, Standard, Free, which fixes indices 0, 1 and 2 used
			// by the indicator and carousel handlers. Premium is selected and scrolled to first.
			Device.BeginInvokeOnMainThread(() =>
			{
				PaywallCarousel.ItemsSource = BuildPaywallCards(_performingUpgrade);

				PremiumSelected(scroll: true);

				AddCloseButton();
			});
		}

		/// <summary>
		/// Shown by OnLoginAttemptFailed after 10 retries; it hides both the paywall and the
		/// loading indicator.
		/// </summary>
		private void ShowErrorLayout()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				Paywall.IsVisible = false;
				ErrorStackLayout.IsVisible = true;
				PageLoadingIndicator.IsVisible = false;
			});
		}

		private void ShowPaywall()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					Paywall.IsVisible = true;
					ErrorStackLayout.IsVisible = false;
					PageLoadingIndicator.IsVisible = false;
				});
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void AddCloseButton()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					// The toolbar is cleared first so repeated calls, such as from
					// SetUIPurchaseState(false), never add a second Close item.
					ToolbarItems.Clear();

					var cancelButton = new ToolbarItem
					{
						Text = "Close",
					};

					cancelButton.Clicked += CancelItem_ClickedAsync;
					ToolbarItems.Add(cancelButton);
				});
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// True means a purchase is under way: the spinner is shown and the Close item is removed,
		/// so the page cannot be left mid-purchase. False restores the Close item.
		/// </summary>
		public void SetUIPurchaseState(bool value)
		{
			if (value)
			{
				ShowPopupLoadingSpinner("");
				Device.BeginInvokeOnMainThread(() =>
				{
					ToolbarItems.Clear();
				});
			}
			else
			{
				ClearPopupLoadingSpinner();
				Device.BeginInvokeOnMainThread(() =>
				{
					AddCloseButton();
				});
			}
		}

		#region Action Methods
		private void CancelItem_ClickedAsync(object sender, EventArgs e)
		{
			try
			{
				ExitPage();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// A success only counts when the returned ID equals the app's customer ID. A mismatch, or
		/// a reported failure, goes to the retry path. On an exception, _loginComplete is reset so
		/// the next appearance logs in again.
		/// </summary>
		private void OnLoginComplete(bool success, string purchaserId)
		{
			try
			{
				if (string.Equals(purchaserId, PurchaseHelper.GetPurchaseCustomerID()))
				{
					_loginComplete = success;
					if (_loginComplete)
					{
						ShowPaywall();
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
				_loginComplete = false;
			}
		}

		/// <summary>
		/// Example: the first failure sees 0, increments to 1 and retries. Failures continue up to
		/// the eleventh, which sees 10 and shows the error layout, so 10 retries follow the first
		/// attempt.
		/// </summary>
		private void OnLoginAttemptFailed()
		{
			if (_loginAttempts >= 10)
			{
				ShowErrorLayout();
				return;
			}

			_loginAttempts++;
			DependencyService.Get<IRevenueCatService>().Login(OnLoginComplete);
		}

		private void SetupSignalR()
		{
			// Runs on a thread-pool task and is not awaited, so the store purchase can start
			// before the hub is connected.
			Task.Run(async () =>
			{
				await PrepareSignalR();
			});
		}

		private async Task PrepareSignalR()
		{
			try
			{
				// Connects only once per page. If setup throws, the field is nulled so a later
				// purchase attempt tries again. The "PurchaseProcessed" message is routed to
				// SubscriptionProcessed.
				if (_signalRService == null)
				{
					_signalRService = DependencyService.Get<ISignalRService>();
					_signalRService?.SetHub(AppSettings.SignalRHubBaseUrl + "/hubs/mobilesignalrhub");
					await _signalRService?.Connect();
					_signalRService?.OnMessageReceived("PurchaseProcessed", SubscriptionProcessed);
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				_signalRService = null;
			}
		}

		private async Task DisconnectSignalR()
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
				// On a failed disconnect the service reference is dropped, so a later
				// PrepareSignalR fetches and connects a fresh one.
				_signalRService = null;
			}
		}

		private void PurchaseStandardSubscription()
		{
			try
			{
                // The free-trial CTA event is tracked before the purchase is built.
                if (UserData.UserSubscriptionInfo.IsFreeTrialEligible)
                {
                    _eventTrackingService.TrackFreeTrialCtaUpgrade();
                }
				if (Device.RuntimePlatform == Device.iOS)
				{
					// The Standard purchase always passes false as the first argument, while
					// Premium passes _performingUpgrade. On a platform other than iOS or Android
					// no purchase is created before the setup call.
					PurchasesManager.CreateAppleSubscriptionPurchase(false, "standard_package", "com.dranevel.subscription.tier1");
				}
				else if (Device.RuntimePlatform == Device.Android)
				{
					PurchasesManager.CreateAndroidSubscriptionPurchase(false, "standard_package", "com.dranevel.subscription.tier1");
				}
				// SignalR is prepared whether or not the purchase proceeds; the store purchase
				// runs only when setup reports it should.
				var shouldPerformPurchase = PurchasesManager.SetupSubscriptionPurchaseAttempt();
				SetupSignalR();

				if (shouldPerformPurchase)
				{
					PurchasesManager.PerformPurchase();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				// A failure anywhere resets the manager's current attempt, so the next button
				// press starts clean.
				PurchasesManager.CurrentPurchase_ResetAttempt();
				ShowGenericErrorAlert();
			}
		}

        /// <summary>
        /// Public entry that exposes the base class's generic error alert.
        /// </summary>
        public void ShowBaseGenericErrorAlert()
        {
            ShowGenericErrorAlert();
        }

        private async void PrePurchasePremiumSubscription()
        {
            // Premium is only bought after the user confirms this notice; cancelling the dialog
            // does nothing.
            ConfirmConfig config = new ConfirmConfig()
            {
                Title = "Get the most out of Premium",
                Message = "To get the most out of our Premium Plan with Accountable Calling, both you and your co-parent need to verify your phone number and enable phone and/or video calling in your account settings. These settings can be updated at any time. We will never share your phone number with your co-parent.",
            };

            var popupResult = await UserDialogs.Instance.ConfirmAsync(config);

            if (popupResult == true)
            {
                PurchasePremiumSubscription();
            }
        }

		private void PurchasePremiumSubscription()
		{
			try
			{
                if (UserData.UserSubscriptionInfo.IsFreeTrialEligible)
                {
                    _eventTrackingService.TrackFreeTrialCtaUpgrade();
                }
                if (Device.RuntimePlatform == Device.iOS)
				{
					// Upgrade mode is forwarded to the platform purchase, unlike the Standard
					// path.
					PurchasesManager.CreateAppleSubscriptionPurchase(_performingUpgrade, "premium_package", "com.dranevel.subscription.tier2");
				}
				else if (Device.RuntimePlatform == Device.Android)
				{
					PurchasesManager.CreateAndroidSubscriptionPurchase(_performingUpgrade, "premium_package", "com.dranevel.subscription.tier2");
				}
				var shouldPerformPurchase = PurchasesManager.SetupSubscriptionPurchaseAttempt();
				SetupSignalR();

				if (shouldPerformPurchase)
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
        /// Store result handler. An error is reported but does not stop processing, so a
        /// transaction ID alongside an error is still treated as a purchase. A cancel only resets
        /// the attempt.
        /// </summary>
        public void OnPurchaseCompleteCallback(string transactionId, bool cancelled, Exception error)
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
                    // The server insert runs in the background and its result is not awaited;
                    // completion is detected through SignalR or the timer instead.
                    Task.Run(async () =>
                        {
                            return await _puchasesApiService.InsertPurchaseAsync(transactionId);
                        });

                    // The timer is skipped if a SignalR message already completed the purchase
                    // before this callback ran.
                    if (_purchaseProcessed == false)
                    {
                        StartProcessingTimer();
                    }

                    // The product ID of the current purchase is sent to the tracking service, also
                    // in the background.
                    var offering = PurchasesManager.CurrentPurchase_GetProductID();
                    if (!string.IsNullOrEmpty(offering))
                    {
                        Task.Run(() =>
                        {
                            DependencyService.Get<IAdjustService>().TrackSubscriptionUpgrade(offering);
                        });
                    }
                }
                else
                {
                    // No cancel and no transaction ID is treated as a failed purchase: the attempt
                    // is reset and an error is shown.
                    PurchasesManager.CurrentPurchase_ResetAttempt();
                    ShowErrorAlert("Subscription Purchase Error", "There was an issue attempting the transaction.");
                }
            }
            catch (Exception ex)
            {
                // Context for the crash report; the page is then closed after the alert.
                ex.Data.Add("TransactionID", transactionId);
                ex.Data.Add("UserID", AppSettings.UserID);
                ex.Data.Add("Canceled", cancelled);
                RaygunHelper.SendInBackground(ex);
                ShowErrorAlert("Subscription Purchase Error", "There was an issue attempting the transaction.");
                ExitPage();
            }
        }

        public void OnPurchaseFailedCallback()
        {
            // Only iOS and Android show an alert, each naming its own store.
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
        /// SignalR callback; the transaction ID is not used. It completes without checking
        /// _purchaseProcessed. On failure it still stops the timer and enters the app.
        /// </summary>
        private void SubscriptionProcessed(string transactionId)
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
		#endregion

		#region Timer
		private void StartProcessingTimer()
		{
			try
			{
				ShowPopupLoadingSpinner("Processing");
				// Ticks do nothing; only the end action matters. It passes a one-second span, a
				// deadline 30 seconds ahead and OnTimerTimeout. The spinner shows "Processing"
				// until CompletePurchase clears it.
				_processingTimer = new TerminateAtDeviceTimer(TimeSpan.FromSeconds(1), DateTime.Now.AddSeconds(30), () => { }, OnTimerTimeout);
				_processingTimer.Start();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				ClearPopupLoadingSpinner();
				// If the timer cannot start, the user is sent into the app rather than left on the
				// spinner.
				_mainNavigationService.EnterApplication();
			}
		}

		private void StopProcessingTimer()
		{
			// Nulling the field makes repeated stops harmless, as CompletePurchase, OnTimerTimeout
			// and DisposeManagedResources can each call this.
			if (_processingTimer != null)
			{
				_processingTimer.Stop();
				_processingTimer = null;
			}
		}

		private void OnTimerTimeout()
		{
			try
			{
				StopProcessingTimer();
				// A timeout completes the purchase anyway, unless SignalR already did. Either way,
				// 30 seconds is the longest the spinner waits.
				if (_purchaseProcessed == false)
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
		#endregion

		private void CompletePurchase()
		{
			try
			{
                // The flag is set before anything else, so the other completion path (timer or
                // SignalR) finds the purchase done.
                _purchaseProcessed = true;
                StopProcessingTimer();
				// A new subscriber enters the app. An upgrade updates the cached subscription to
				// tier 2 and the Premium product locally, then closes the page.
				if (_performingUpgrade == false)
				{
					ClearPopupLoadingSpinner();
					_mainNavigationService.EnterApplication();
				}
				else
				{
					ClearPopupLoadingSpinner();

					UserData.ActiveSubscription.Tier = 2;
					UserData.ActiveSubscription.ProductId = "com.dranevel.subscription.tier2";

                    ExitPage();

					// Manage Subscription is opened after the pop unless the page came from the
					// new flow.
					if (!_fromNewFlow)
					{
						_mainNavigationService.NavigateToManageSubscription();
					}
				}
				
				// The disconnect is not awaited, so navigation is not held up by the hub shutdown.
				Task.Run(async () => { await DisconnectSignalR(); }).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				ClearPopupLoadingSpinner();
			}
		}

		private void FinalizeCleanup()
		{
			Task.Run(async () => { await DisconnectSignalR(); });
		}

		/// <summary>
		/// Order matters: index 0 Premium, 1 Standard, 2 Free, matching the carousel indices used
		/// below.
		/// </summary>
		private ObservableCollection<PaywallCard> BuildPaywallCards(bool performingUpgrade)
		{
			return new ObservableCollection<PaywallCard>
			{
				BuildPremiumPlanCard(),
                BuildStandardPlanCard(performingUpgrade),
                BuildFreePlanCard(performingUpgrade)
			};
		}

		private PaywallCard BuildFreePlanCard(bool performingUpgrade)
		{
			var card = new PaywallCard
			{
				TitleText = "Free",
				PriceText = "$0.00/mo",
				PriceSubText = "Yes, really. It's free.",
				AccessPillText = "Website access only",
				AccessPillColor = Color.FromHex("#d1d1dc"),
			};

			// The Free card is marked selected only for a new subscriber; during an upgrade the
			// Standard card carries the selection instead.
			if (performingUpgrade == false)
			{
				card.ShowSelected = true;
			}

			card.FeatureItems = new ObservableCollection<PaywallCardFeature>
			{
				new PaywallCardFeature
				{
					FeatureText = "Send and receive timestamped messages that can’t be edited or deleted with full access to Secure Messaging."
				},
				new PaywallCardFeature
				{
					FeatureText = "Coordinate custody schedules, appointments, and more with full access to the Shared Calendar."
				}
			};

			return card;
		}

		private PaywallCard BuildStandardPlanCard(bool performingUpgrade)
		{
			var card = new PaywallCard
			{
				TitleText = "Standard",
				PriceText = "$9.99/mo",
				PriceSubText = "per subscription",
				AccessPillText = "Website + mobile app access",
				AccessPillColor = Color.FromHex("#f5ee77"),
			};

            // Free-trial text appears only outside upgrade mode and when subscription info is
            // cached. The field is checked here; InitUI passes the same value as the parameter.
            if (UserData.UserSubscriptionInfo != null && !_performingUpgrade)
            {
                card.ShowFreeTrial = UserData.UserSubscriptionInfo.IsFreeTrialEligible;
            }

			// Outside upgrade mode the card offers a purchase, labelled for a trial when eligible.
			// In upgrade mode it is shown as the current plan with no button.
			if (performingUpgrade == false)
			{
				card.ShowActionButton = true;

				if (card.ShowFreeTrial)
				{
                    card.ActionButtonText = "Start 30-day free trial";
				}
				else
				{
                    card.ActionButtonText = "Upgrade to Standard";
				}

				card.ButtonAction = PurchaseStandardSubscription;
			}
			else
			{
				card.ShowSelected = true;
				card.ShowActionButton = false;
				card.ActionButtonText = "Current Plan";
			}

			card.FeatureItems = new ObservableCollection<PaywallCardFeature>
			{
				new PaywallCardFeature
				{
					FeatureText = "All Free features",
					FontAttributes = FontAttributes.Bold
				},
				new PaywallCardFeature
				{
					FeatureText = "Send and receive payments, like child support, with full access to Accountable Payments."
				},
				new PaywallCardFeature
				{
					FeatureText = "Share vital information, like allergy details and emergency contacts, with full access to the Info Library."
				},
				new PaywallCardFeature
				{
					FeatureText = "Access unlimited PDF Records almost immediately via email."
				}
			};

			return card;
		}

		private PaywallCard BuildPremiumPlanCard()
		{
			var card = new PaywallCard
			{
				TitleText = "Premium",
				PriceText = "$24.99/mo",
				PriceSubText = "per subscription",
				AccessPillText = "Website + mobile app access",
				AccessPillColor = Color.FromHex("#f5ee77"),
			};

            // Trial eligibility is shown under the same condition as on the Standard card.
            if (UserData.UserSubscriptionInfo != null && !_performingUpgrade)
            {
                card.ShowFreeTrial = UserData.UserSubscriptionInfo.IsFreeTrialEligible;
            }

            if (card.ShowFreeTrial)
            {
                card.ActionButtonText = "Start 30-day free trial";
            }
            else
            {
                card.ActionButtonText = "Upgrade to Premium";
            }

            card.FeatureItems = new ObservableCollection<PaywallCardFeature>
			{
				new PaywallCardFeature
				{
					FeatureText = "All Standard and Free features",
					FontAttributes = FontAttributes.Bold
				},
				new PaywallCardFeature
				{
					FeatureText = "Make and receive recorded phone calls so you can talk to your co-parent or child with full access to Phone Calling."
				},
				new PaywallCardFeature
				{
					FeatureText = "Make and receive recorded video calls to connect face-to-face with full access to Video Calling."
				},
				new PaywallCardFeature
				{
					FeatureText = "Send payments up to 6 days faster with express pay in Accountable Payments."
				},
                new PaywallCardFeature
                {
                    FeatureText = "And more!",
                    FontAttributes = FontAttributes.Bold
                }
            };

			// Premium always has a button, and it goes through the confirmation dialog before any
			// purchase.
			card.ShowActionButton = true;
			card.ButtonAction = PrePurchasePremiumSubscription;

			return card;
		}

		#region Indicator
		/// <summary>
		/// Each indicator setter toggles its underline and bold font on the main thread; the three
		/// are always set together by the Selected methods.
		/// </summary>
		public void SetFreeIndicatorSelected(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				FreeSelectedLine.IsVisible = value;

				if (value)
				{
					FreeIndicator.FontAttributes = FontAttributes.Bold;
				}
				else
				{
					FreeIndicator.FontAttributes = FontAttributes.None;
				}
			});
		}

		public void SetStandardIndicatorSelected(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				StandardSelectedLine.IsVisible = value;

				if (value)
				{
					StandardIndicator.FontAttributes = FontAttributes.Bold;
				}
				else
				{
					StandardIndicator.FontAttributes = FontAttributes.None;
				}
			});
		}

		public void SetPremiumIndicatorSelected(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				PremiumSelectedLine.IsVisible = value;

				if (value)
				{
					PremiumIndicator.FontAttributes = FontAttributes.Bold;
				}
				else
				{
					PremiumIndicator.FontAttributes = FontAttributes.None;
				}
			});
		}

		private void FreeIndicator_Tapped(object sender, EventArgs e)
		{
			try
			{
				// Tapping an indicator scrolls the carousel to the matching card.
				FreeSelected(scroll: true);
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void StandardIndicator_Tapped(object sender, EventArgs e)
		{
			try
			{
				StandardSelected(scroll: true);
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void PremiumIndicator_Tapped(object sender, EventArgs e)
		{
			try
			{
				PremiumSelected(scroll: true);
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void FreeSelected(bool scroll = false)
		{
			try
			{
				SetFreeIndicatorSelected(true);
				SetStandardIndicatorSelected(false);
				SetPremiumIndicatorSelected(false);

				if (scroll)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						// Index 2 is the Free card per BuildPaywallCards.
						PaywallCarousel.SelectedIndex = 2;
					});
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void StandardSelected(bool scroll = false)
		{
			try
			{
				SetFreeIndicatorSelected(false);
				SetStandardIndicatorSelected(true);
				SetPremiumIndicatorSelected(false);

				if (scroll)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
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
		/// Also used by InitUI to select Premium on load.
		/// </summary>
		private void PremiumSelected(bool scroll = false)
		{
			try
			{
				SetFreeIndicatorSelected(false);
				SetStandardIndicatorSelected(false);
				SetPremiumIndicatorSelected(true);

				if (scroll)
				{
					Device.BeginInvokeOnMainThread(() =>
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
		#endregion

		/// <summary>
		/// The tapped button's binding context is its PaywallCard, and the card's ButtonAction runs
		/// the Standard purchase or the Premium confirmation. A missing context or action throws,
		/// and the exception is reported.
		/// </summary>
		private void CardActionButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				var button = sender as Button;
				var parentStackLayout = button.Parent;
				var paywallCardInfo = button.BindingContext as PaywallCard;
				paywallCardInfo.ButtonAction.Invoke();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Syncs the indicators when the user swipes. Scrolling is left off here because the
		/// carousel is already on that index.
		/// </summary>
		private void PaywallCarousel_ItemAppeared(PanCardView.CardsView view, ItemAppearedEventArgs args)
		{
			switch (args.Index)
			{
				case 0:
					PremiumSelected();
					break;
				case 1:
					StandardSelected();
					break;
				case 2:
					FreeSelected();
					break;
			}
		}
	}
}
