/*
 * Xamarin.Forms application class that signs the user in when the app starts and connects the chat
 * hub only if that sign-in leaves a logged-in user. On resume it retries sign-in, refreshes the
 * blob cache token and raises a foreground event. On sleep it raises a background event. Sign-in
 * and hub failures are caught and sent to the exception handler, so they do not escape the async
 * void lifecycle methods.
 */
using Microsoft.Extensions.DependencyInjection;
using PanCardView;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using JaltaRix.ApiClient;
using JaltaRix.ApiClient.Interfaces;
using JaltaRix.Services;
using JaltaRix.Services.UserPrefsService;
using JaltaRix.Services.Exceptions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Events;
using JaltaRix.Services.BlobCacheService;

namespace JaltaRix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class App : Application
	{
		private readonly IChatHubService _chatHubService;
		private readonly IUserService _userService;
		private readonly IServiceExceptionHandler _serviceExceptionHandler;
		private readonly IBlobCacheService _blobCacheService;

		public App(
			IChatHubService chatHubService,
			IUserService userService,
			IServiceExceptionHandler serviceExceptionHandler,
			IServiceProvider serviceProvider)
		{
			InitializeComponent();

			CardsView.Init();

			_chatHubService = chatHubService;
			_userService = userService;
			_serviceExceptionHandler = serviceExceptionHandler;
			// GetService returns null when IBlobCacheService is not registered.
			_blobCacheService = serviceProvider.GetService<IBlobCacheService>();
		}

		protected override async void OnStart()
		{
			// Sign-in has to finish first because TryConnectChatHub decides whether to connect by
			// checking IsLoggedIn.
			await TrySignIn();

			await TryConnectChatHub();

			GC.Collect();
		}

		private async Task TryConnectChatHub()
		{
			try
			{
				if (_userService.IsLoggedIn)
				{
					await _chatHubService.ConnectAsync();
				}
			}
			catch (Exception ex)
			{
				await _serviceExceptionHandler.OnExceptionAsync(ex);;
			}
		}

		private async Task TrySignIn()
		{
			try
			{
				await _userService.SignInIfPossibleAsync();
			}
			catch (SignInException ex) when (UnauthorizedOrForbidden(ex))
			{
				// The server rejected the user, so the user is signed out, and IsLoggedIn then
				// makes TryConnectChatHub skip connecting.
				await _userService.SignOutAsync();
			}
			catch (SignInException ex) when (ex.InnerException is WebException { Status: WebExceptionStatus.UnknownError })
			{
				// Let this exception die silently for now
			}
			catch (HttpRequestException ex)
			{
				// Network failures are only logged, not passed to OnExceptionAsync.
				_serviceExceptionHandler.Log(ex);
			}
			catch (Exception ex)
			{
				await _serviceExceptionHandler.OnExceptionAsync(ex);;
			}
		}

		/// <summary>
		/// Any other inner exception makes this false, so the SignInException falls through to the
		/// later catch clauses.
		/// </summary>
		private static bool UnauthorizedOrForbidden(SignInException ex) =>
			ex.InnerException is AuthenticationException ||
			ex.InnerException is ForbiddenAccessException;

		protected override void OnSleep()
		{
			TPChatEvents.Instance.TriggerAppInBackground();
		}

		protected override async void OnResume()
		{
			await TrySignIn();

			await _blobCacheService.RefreshTokenFromStorageIfRequired(true);

			// The foreground event is raised only after sign-in and the token refresh have been
			// awaited.
			TPChatEvents.Instance.TriggerAppInForeground();
		}
	}
}
