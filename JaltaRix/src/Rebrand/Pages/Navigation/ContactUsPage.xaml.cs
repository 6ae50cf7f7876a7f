/*
 * Runs a contact-us form that turns a chosen support category and a details text into a support
 * ticket, sent through the support API service. Both constructors resolve the services from
 * Startup.ServiceProvider, build the fixed category list and bind it to the dropdown. The
 * anonymous constructor also shows email and name entries. Each text-changed handler calls
 * ValidateForm, which enables the send button only when the required fields are filled. On send,
 * device, OS and app version details are attached, and the sender identity comes either from those
 * entries or from stored app settings. Success shows a popup and clears the form, and failure
 * shows an alert.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApiObjects = ALRITRA.Core.ThirdParty.Zendesk.ApiObjects;
using DTOs = ALRITRA.Core.DTOs;
using Helpers = ALRITRA.Core.Helpers;
using static ALRITRA.Core.ThirdParty.Zendesk.ApiObjects.CategoryFieldTags;

namespace JaltaRix.Rebrand.Pages.Navigation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactUsPage : Xaml.Controls.BaseSubPage
	{
		#region Private Variables

		/// <summary>
		/// Used by SendButton_Clicked to submit the ticket through CreateTicketAsync.
		/// </summary>
		readonly Services.Api.SupportApiService _supportApiService;
		readonly Services.Api.MyAccountApiService _myAccountApiService;

		/// <summary>
		/// False unless the second constructor is given true. It decides which fields ValidateForm
		/// requires and where SendButton_Clicked takes the sender's email and name from.
		/// </summary>
		private bool AnonymousUser { get; set; }
		/// <summary>
		/// Same list instance the dropdown uses as its item source: each item's DisplayName is
		/// shown and its Tag is sent as the ticket category.
		/// </summary>
		private List<Category> Categories { get; set; } = new List<Category>();

		#endregion

		#region Constructors

		/// <summary>
		/// Signed-in variant. AttachNavigation wires the header and footer, and the email and name
		/// entries keep whatever visibility the XAML gives them.
		/// </summary>
		public ContactUsPage() : base(true, false)
		{
			_supportApiService = Startup.ServiceProvider.GetService<Services.Api.SupportApiService>();
			_myAccountApiService = Startup.ServiceProvider.GetService<Services.Api.MyAccountApiService>();

			InitializeComponent();

			AttachNavigation(PageHeader, PageFooter);

			CreateCategories();

			CategoryDropdown.PickerObjectItemSource = Categories;
			// Tells the picker which property of each Category object to display.
			CategoryDropdown.ObjectItemSourceDisplayBinding = new Binding("DisplayName");
		}

		/// <summary>
		/// Anonymous variant when anonymousUser is true: shows the header and identity entries and
		/// hides the footer. This constructor does not call AttachNavigation.
		/// </summary>
		public ContactUsPage(bool anonymousUser) : base(true, false)
		{
			_supportApiService = Startup.ServiceProvider.GetService<Services.Api.SupportApiService>();
			_myAccountApiService = Startup.ServiceProvider.GetService<Services.Api.MyAccountApiService>();

			InitializeComponent();

			AnonymousUser = anonymousUser;

			if (AnonymousUser)
			{
				PageFooter.IsVisible = false;
				PageHeader.IsVisible = true;
				EmailEntry.IsVisible = true;
				FirstNameEntry.IsVisible = true;
				LastNameEntry.IsVisible = true;
			}

			CreateCategories();

			CategoryDropdown.PickerObjectItemSource = Categories;
			CategoryDropdown.ObjectItemSourceDisplayBinding = new Binding("DisplayName");
		}

		#endregion

		#region Methods

		protected override void OnAppearing()
		{
			if (AnonymousUser)
			{
				// Lets an anonymous user type straight away. The OnCompleted handlers below then
				// move focus email, first name, last name, category.
				EmailEntry.FocusEntry();
			}

			base.OnAppearing();
		}

		/// <summary>
		/// Appends the fixed set of fifteen categories in display order. Each call adds to the
		/// existing list, so a second call would show every entry twice.
		/// </summary>
		public void CreateCategories()
		{
			Categories.Add(new Category("Accountable Calling", AccountableCalling));
			Categories.Add(new Category("Attachments", Attachments));
			Categories.Add(new Category("Creating Account", CreatingAccount));
			Categories.Add(new Category("Domestic Violence", DomesticViolence));
			Categories.Add(new Category("Free", Free));
			Categories.Add(new Category("Notifications", Notifications));
			Categories.Add(new Category("Other", Other));
			Categories.Add(new Category("Payment", Payment));
			Categories.Add(new Category("Professional Inquiry", ProfessionalInquiry));
			Categories.Add(new Category("Received Error Message", ReceivedErrorMessage));
			Categories.Add(new Category("Records", ApiObjects.CategoryFieldTags.Records));
			Categories.Add(new Category("Sign In", SignIn));
			Categories.Add(new Category("Suggestion", Suggestion));
			Categories.Add(new Category("Timestamps", Timestamp));
			Categories.Add(new Category("Co-Parenting & Coffee Event", CoParentingAndCoffeeEvent));
		}

		#endregion

		#region Events

		private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
		{
			await PopPageAsync();
		}

		/// <summary>
		/// For a signed-in user, a selected category plus non-empty details enables Send. Anonymous
		/// users also need a non-empty, well-formed email and non-empty first and last names.
		/// Example: details "Hi" with a category enables the button, and deleting the text disables
		/// it again.
		/// </summary>
		void ValidateForm()
		{
			try
			{
				if (AnonymousUser)
				{
					if (CategoryDropdown.PickerSelectedItem != null && !string.IsNullOrEmpty(EntryDetailsEditor.Text) && !string.IsNullOrEmpty(EmailEntry.Text) && Helpers::CommonHelper.IsValidEmailFormat(EmailEntry.Text) && !string.IsNullOrEmpty(FirstNameEntry.Text) && !string.IsNullOrEmpty(LastNameEntry.Text))
					{
						Device.BeginInvokeOnMainThread(() => { SendButton.IsEnabled = true; });
					}
					else
					{
						Device.BeginInvokeOnMainThread(() => { SendButton.IsEnabled = false; });
					}
				}
				else
				{
					if (CategoryDropdown.PickerSelectedItem != null && !string.IsNullOrEmpty(EntryDetailsEditor.Text))
					{
						Device.BeginInvokeOnMainThread(() => { SendButton.IsEnabled = true; });
					}
					else
					{
						Device.BeginInvokeOnMainThread(() => { SendButton.IsEnabled = false; });
					}
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Resets only the details and category. Anonymous email and name entries keep their text
		/// for a further ticket.
		/// </summary>
		void ClearForm()
		{
			Device.BeginInvokeOnMainThread(() => {
				EntryDetailsEditor.Text = string.Empty;
				CategoryDropdown.Clear();
			});
		}

		void EntryDetailsEditor_TextChanged(object sender, TextChangedEventArgs e)
		{
			ValidateForm();
		}

		async void SendButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				Device.BeginInvokeOnMainThread(() => {
					SendButton.Disable();
				});

				// Gives strings such as "Android 11" here and manufacturer plus model on the next
				// line.
				var operatingSystem = Device.RuntimePlatform + " " + Xamarin.Essentials.DeviceInfo.VersionString;
				var device = Xamarin.Essentials.DeviceInfo.Manufacturer + " " + Xamarin.Essentials.DeviceInfo.Model;

				// The button is only enabled while a category is selected, so this cast normally
				// has an item.
				var category = (Category)CategoryDropdown.PickerSelectedItem;

				DTOs.Support.Requests.CreateTicketAppRequest ticket = new DTOs.Support.Requests.CreateTicketAppRequest()
				{
					CategoryFieldTag = category.Tag,
					Comment = EntryDetailsEditor.Text,
					AppVersion = Xamarin.Essentials.AppInfo.VersionString,
					DeviceInfo = device,
					OSVersion = operatingSystem
				};

				if (AnonymousUser)
				{
					// Names are trimmed and joined with one space, e.g. " Ann" and "Lee " give
					// "Ann Lee".
					ticket.FromEmail = EmailEntry.Text.Trim();
					ticket.FromName = FirstNameEntry.Text.Trim() + " " + LastNameEntry.Text.Trim();
				}
				else
				{
					ticket.UserID = Data.AppSettings.UserID;
					ticket.FromEmail = Data.AppSettings.Username;

					// When the stored first name is null, FromName stays unset and only UserID and
					// email identify the sender.
					if (Data.UserData.FirstName != null)
					{
						ticket.FromName = Data.UserData.FirstName + " " + Data.UserData.LastName;
					}
				}

				var result = await _supportApiService.CreateTicketAsync(ticket);

				if (result.Success)
				{
					if (AnonymousUser)
					{
						// The anonymous popup is given the email the request was filed under.
						await ShowPopupPageAsync(new ContactUsSuccessPopup(ticket.FromEmail));
					}
					else
					{
						await ShowPopupPageAsync(new ContactUsSuccessPopup());
					}

					ClearForm();

					Device.BeginInvokeOnMainThread(() => {
						SendButton.Enable();
					});
				}
				else
				{
					UserDialogs.Instance.Alert("Please try again.", "Could not submit ticket.", null);

					Device.BeginInvokeOnMainThread(() => {
						SendButton.Enable();
					});
				}
			}
			catch (Exception ex)
			{
				// Exceptions are reported through RaygunHelper instead of surfacing, and the
				// finally block re-enables Send after every outcome.
				RaygunHelper.SendInBackground(ex);

				Device.BeginInvokeOnMainThread(() => {
					SendButton.IsEnabled = true;
				});
			}
			finally
			{
				Device.BeginInvokeOnMainThread(() => {
					SendButton.IsEnabled = true;
				});
			}
		}

		#endregion

		#region Controls

		private void EmailEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			ValidateForm();
		}

		private void FirstNameEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			ValidateForm();
		}

		private void LastNameEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			ValidateForm();
		}

		private void EmailEntry_OnCompleted()
		{
			FirstNameEntry.FocusEntry();
		}

		private void FirstNameEntry_OnCompleted()
		{
			LastNameEntry.FocusEntry();
		}

		private void LastNameEntry_OnCompleted()
		{
			CategoryDropdown.Focus();
		}

		#endregion
	}
}
