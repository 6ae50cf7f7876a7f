/*
 * Shows one day of calendar entries in a Telerik RadCalendar day view and keeps a parent
 * collection page informed of changes. The constructor stores the day in UTC. Once the native
 * control loads, the handler sets the display date, and each display-date change fetches that
 * day's entries from the server and redraws them. OnAppearing loads the coparent name, flushes
 * pending changes and redraws, then subscribes to push messages for new, edited and deleted
 * entries; OnDisappearing unsubscribes from them. The NewItems, EditedItems and DeletedItems lists
 * are queues: RefreshAllItems forwards them to the parent page and can also apply them to the
 * entries shown here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Services;
using RestSharp;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Input;
using PrideTor;
using PrideTor.SelmeVan;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using JaltaRix.Models.Calendar;

namespace JaltaRix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CalendarDayPage : ContentPage, IUpdateableCollectionPage<TPCalendarEntry>
	{
		/// <summary>
		/// This is the day being shown, kept in UTC. It is converted back to local time for the
		/// calendar display date and for the same-day checks in the push handlers.
		/// </summary>
		private DateTime _fetchEntriesDate;
		/// <summary>
		/// These are the entries for the shown day, ordered by StartTime descending. They are the
		/// source both for DrawTelerikCalendar and for mapping a tapped appointment back to its
		/// entry.
		/// </summary>
		private List<TPCalendarEntry> _entries;

		/// <summary>
		/// This collection is bound once as the calendar's AppointmentsSource and afterwards only
		/// cleared and refilled, so the bound instance never changes.
		/// </summary>
		private ObservableCollection<TPCalendarAppointment> _appointments = new ObservableCollection<TPCalendarAppointment>();

		private IUpdateableCollectionPage<TPCalendarEntry> _parentPage;
		private string _coparentName;
		/// <summary>
		/// This is set while a push handler's confirm dialog is open. While it is set, further
		/// pushes take the toast branch instead of opening a second dialog.
		/// </summary>
		private bool _viewingPopup;

		/// <summary>
		/// These are pending changes, filled by the push handlers and by pages that receive this
		/// page as their parent. RefreshAllItems drains them.
		/// </summary>
		public List<TPCalendarEntry> NewItems { get; set; } = new List<TPCalendarEntry>();
		public List<TPCalendarEntry> EditedItems { get; set; } = new List<TPCalendarEntry>();
		public List<TPCalendarEntry> DeletedItems { get; set; } = new List<TPCalendarEntry>();
		public bool ItemsChanged { get; set; }

		public CalendarDayPage(IUpdateableCollectionPage<TPCalendarEntry> parent, DateTime fetchEntriesDate)
		{
			InitializeComponent();
			On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

			// Using a reference to the parent collection page so we can add/remove items from it
			// usually done when creating, deleting or editing an entry after the initial construction of the day entry page
			_parentPage = parent;

			// Ensure we are fetching entries in final UTC time so we are all on the same page
			if (fetchEntriesDate.Kind != DateTimeKind.Utc)
			{
				_fetchEntriesDate = fetchEntriesDate.ConvertToUTCFromLocalTime();
			}
			else
			{
				_fetchEntriesDate = fetchEntriesDate;
			}

			// Set initial display to "empty" date so that selecting the same date won't do nothing.
			DayViewCalendar.DisplayDate = DateTime.MinValue;

			// Set DayViewStyle
			DayViewCalendar.DayViewStyle = new DayViewStyle()
			{
				AppointmentTextColor = Color.Black,
                AppointmentDetailsTextColor = Color.Black,
				AllDayAreaBackgroundColor = Color.FromHex("#0D6869"),
            };

			// Most control setup waits for this event, because the native RadCalendar is only
			// usable once it has loaded.
			DayViewCalendar.NativeControlLoaded += CalendarDay_NativeControlLoaded;
		}

		/// <summary>
		/// The coparent name is awaited first so that popups opened later get it. base.OnAppearing
		/// runs only after the fetch, refresh and subscriptions.
		/// </summary>
		protected async override void OnAppearing()
		{
			await GetCoparentName();

			RefreshAllItems(true);
			DrawTelerikCalendar();

			//Subscribe to entries from Push Notification
			MessagingCenter.Subscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current, "NewCalendarEntry", async (sender, nThreadID) =>
			{
				// Each message carries the entry's item ID as its int argument.
				await OnNewCalendarEntry(sender, nThreadID);
			});
			MessagingCenter.Subscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current, "NewCalendarEntryEdit", async (sender, nThreadID) =>
			{
				await OnNewCalendarEntryEdit(sender, nThreadID);
			});
			MessagingCenter.Subscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current, "NewCalendarEntryDelete", async (sender, nThreadID) =>
			{
				await OnNewCalendarEntryDelete(sender, nThreadID);
			});

			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			//Unsubscribe from entries from Push Notification
			MessagingCenter.Unsubscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current, "NewCalendarEntry");
			MessagingCenter.Unsubscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current, "NewCalendarEntryEdit");
			MessagingCenter.Unsubscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current, "NewCalendarEntryDelete");

			base.OnDisappearing();
		}

		/// <summary>
		/// Setting DisplayDate to the local date moves it away from DateTime.MinValue, which is
		/// what lets CalendarDay_DisplayDateChanged fetch and draw the first day.
		/// AppointmentsSource is assigned last.
		/// </summary>
		private void CalendarDay_NativeControlLoaded(object sender, System.EventArgs e)
		{
			try
			{
				var calendarDay = (RadCalendar)sender;

				calendarDay.TrySetViewMode(CalendarViewMode.Day, false);
				calendarDay.DisplayDateChanged += CalendarDay_DisplayDateChanged;
				calendarDay.AppointmentTapped += AppointmentTappedAsync;
				calendarDay.DisplayDate = _fetchEntriesDate.ConvertToLocalTimeFromUTC().Date;
				calendarDay.AppointmentsSource = _appointments;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Nothing happens without a selected date. It also returns early if any modal is already
		/// open, so repeated taps cannot stack entry pages.
		/// </summary>
		async void CreateEntry_OnClickedAsync(object sender, EventArgs e)
		{
			try
			{
				if (DayViewCalendar.SelectedDate != null)
				{
					if (this.Navigation.ModalStack?.Count >= 1)
						return;

					await Navigation.PushModalAsync(NavigationPageHelper.Create(new NewCalendarEntryPage(this, (DateTime)DayViewCalendar.SelectedDate)));
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// The new value is a local date. It is stored as UTC for the server query, and the fetch
		/// is awaited before drawing so that the redraw uses the new day's entries.
		/// </summary>
		async void CalendarDay_DisplayDateChanged(object sender, ValueChangedEventArgs<object> e)
		{
			try
			{
				DateTime oldValue = (DateTime)e.PreviousValue;
				DateTime newValue = (DateTime)e.NewValue;

				_fetchEntriesDate = newValue.ConvertToUTCFromLocalTime();

				// The format "dddd, d" gives the full weekday and the day of the month without a
				// leading zero, for example "Tuesday, 5".
				Title = newValue.ToString("dddd, d");

				await FetchCalendarEntriesForDateAsync();

				DrawTelerikCalendar();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// The Telerik appointment holds only times, title and detail, so the entry is found again
		/// by comparing those values. When several entries match, the first one in _entries wins.
		/// </summary>
		async void AppointmentTappedAsync(object sender, AppointmentTappedEventArgs e)
		{
			try
			{
				TPCalendarEntry tpce;

				if (e.Appointment.IsAllDay)
				{
					// All-day appointments are matched by local display end time, subject and
					// notes, not by start time. A tap that matches nothing gives null,
					// and that null is still passed to the popup.
					tpce = _entries.FirstOrDefault(a => a.DisplayEndTime.Equals(e.Appointment.EndDate)
														&& a.Subject.Equals(e.Appointment.Title)
														&& a.Notes.Equals(e.Appointment.Detail));
				}
				else
				{
					tpce = _entries.FirstOrDefault(a => a.DisplayStartTime.Equals(e.Appointment.StartDate)
														&& a.Subject.Equals(e.Appointment.Title)
														&& a.Notes.Equals(e.Appointment.Detail));
				}

				// The popup gets this page as its parent. When the popup disappears,
				// RefreshAllItems(true) forwards whatever it queued and applies it to this day's
				// entries.
				var calendarEntryPopupPage = new CalendarEntryPopupPage(this, tpce, _coparentName);
				calendarEntryPopupPage.Disappearing += (sendingpage, evpage) =>
				{
					RefreshAllItems(true);
				};

				await PopupNavigation.Instance.PushAsync(calendarEntryPopupPage);
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Each queued item is forwarded to the parent's NewItems, and to _entries too when
		/// updateTodaysEntries is set. The queue is cleared only after the loop ends, so an
		/// exception partway through leaves it full for the next call.
		/// </summary>
		public void AddNewItems(bool updateTodaysEntries = false)
		{
			try
			{
				if (NewItems != null && NewItems.Count > 0)
				{
					foreach (var newItem in NewItems)
					{
						_parentPage?.NewItems.Add(newItem);

						if (updateTodaysEntries)
						{
							_entries.Add(newItem);
						}
					}

					NewItems.Clear();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// An edit replaces by ItemID. Every entry with that ID is removed before the new version
		/// is added, so ID 42 ends up appearing once.
		/// </summary>
		public void UpdateEditedItems(bool updateTodaysEntries = false)
		{
			try
			{
				if (EditedItems != null && EditedItems.Count > 0)
				{
					foreach (var editedItem in EditedItems)
					{
						_parentPage?.EditedItems.Add(editedItem);

						if (updateTodaysEntries)
						{
							_entries.RemoveAll(e => e.ItemID == editedItem.ItemID);
							_entries.Add(editedItem);
						}
					}

					EditedItems.Clear();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Deletion matches on ItemID alone, since the queued delete placeholders carry only ItemID
		/// and IsMultiDay.
		/// </summary>
		public void RemoveDeletedItems(bool updateTodaysEntries = false)
		{
			try
			{
				if (DeletedItems != null && DeletedItems.Count > 0)
				{
					foreach (var deletedItem in DeletedItems)
					{
						_parentPage?.DeletedItems.Add(deletedItem);

						if (updateTodaysEntries)
						{
							_entries.RemoveAll(e => e.ItemID == deletedItem.ItemID);
						}
					}

					DeletedItems.Clear();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// The order is adds, then edits, then deletes. So if ID 7 sits in both NewItems and
		/// DeletedItems, 7 is added and then removed, and _entries ends without it.
		/// </summary>
		public void RefreshAllItems(bool updateTodaysEntries = false)
		{
			try
			{
				AddNewItems(updateTodaysEntries);
				UpdateEditedItems(updateTodaysEntries);
				RemoveDeletedItems(updateTodaysEntries);

				// To refresh the deletes, this must be done on the UI thread for Android
				if (Device.RuntimePlatform == Device.Android)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						DrawTelerikCalendar();
					});
				}
				else
				{
					DrawTelerikCalendar();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// A 403 response leads to the sign-out prompt, a transport failure to a connection alert,
		/// and any other status besides OK to a server-error alert. In all three cases
		/// _coparentName keeps its earlier value. Only an exception sets the fallback "Coparent".
		/// </summary>
		async Task GetCoparentName()
		{
			try
			{
				IRestResponse<string> response = await RestHelper.GetCoparentNameAsync(AppSettings.AuthToken);

				if (response.StatusCode == HttpStatusCode.Forbidden)
				{
					AppCommonHelper.SignOutPrompt();
					return;
				}
				if (response.ResponseStatus != ResponseStatus.Completed)
				{
					await AlertHelper.DisplayConnectionErrorAlert(this);
					return;
				}
				if (response.StatusCode != HttpStatusCode.OK)
				{
					await AlertHelper.DisplayAlertAsync(this, "Server Error", "Please try again.", "OK");
					return;
				}
				_coparentName = response.Data;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);

				_coparentName = "Coparent";
			}
		}

		/// <summary>
		/// The entry is queued and forwarded with RefreshAllItems(false), so the parent learns of
		/// it while _entries here is left unchanged. If the user chooses Refresh, the whole day is
		/// fetched again instead.
		/// </summary>
		async Task OnNewCalendarEntry(Xamarin.Forms.Application sender, int itemID)
		{
			try
			{
				TPCalendarEntry entry = await FetchCalendarEntry(itemID);

				if (entry != null)
				{
					// Add to parent collection page items
					this.NewItems.Add(entry);

					// Update today's entries, if any
					RefreshAllItems(false);

					// If the event was created on the date that this entry page is displaying, alert user.
					if (entry.StartTime.Date == _fetchEntriesDate.ConvertToLocalTimeFromUTC().Date && !_viewingPopup)
					{
						// The flag is set before the await, so a push that arrives while this
						// dialog is open takes the toast branch.
						_viewingPopup = true;
						bool result = await UserDialogs.Instance.ConfirmAsync("An event has been created on this day.", "New Event", "Refresh", "Cancel");

						if (result)
						{
							await FetchCalendarEntriesForDateAsync();

							// To refresh the deletes, this must be done on the UI thread for Android
							if (Device.RuntimePlatform == Device.Android)
							{
								Device.BeginInvokeOnMainThread(() =>
								{
									DrawTelerikCalendar();
								});
							}
							else
							{
								DrawTelerikCalendar();
							}
						}
						else
						{
							// When the user declines, the day view stays as it was and
							// AppSettings.CalendarViewShouldReset is set.
							AppSettings.CalendarViewShouldReset = true;
						}

						_viewingPopup = false;
					}
					else
					{
						// This branch runs when the entry falls on another day, or when a dialog
						// is already open.
						AlertHelper.NewCalendarEventToast();
						AppSettings.CalendarViewShouldReset = true;
					}
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// This mirrors OnNewCalendarEntry, except that the entry is queued in EditedItems and the
		/// messages and toast speak of an edit.
		/// </summary>
		async Task OnNewCalendarEntryEdit(Xamarin.Forms.Application sender, int itemID)
		{
			try
			{
				TPCalendarEntry entry = await FetchCalendarEntry(itemID);

				if (entry != null)
				{
					// Add to parent collection page items
					this.EditedItems.Add(entry);

					// Update today's entries, if any
					RefreshAllItems(false);

					// If the edit was made to the calendar day this entry page is displaying, alert the user.
					if (entry.StartTime.Date == _fetchEntriesDate.ConvertToLocalTimeFromUTC().Date && !_viewingPopup)
					{
						_viewingPopup = true;
						bool result = await UserDialogs.Instance.ConfirmAsync("An event has been edited on this day.", "Event Edited", "Refresh", "Cancel");

						if (result)
						{
							await FetchCalendarEntriesForDateAsync();

							// To refresh the deletes, this must be done on the UI thread for Android
							if (Device.RuntimePlatform == Device.Android)
							{
								Device.BeginInvokeOnMainThread(() =>
								{
									DrawTelerikCalendar();
								});
							}
							else
							{
								DrawTelerikCalendar();
							}
						}
						else
						{
							AppSettings.CalendarViewShouldReset = true;
						}

						_viewingPopup = false;
					}
					else
					{
						AlertHelper.EditedCalendarEventToast();
						AppSettings.CalendarViewShouldReset = true;
					}
				}

			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// The entry is fetched only to learn its StartTime and IsMultiDay. If the fetch returns
		/// null, nothing is queued or shown.
		/// </summary>
		async Task OnNewCalendarEntryDelete(Xamarin.Forms.Application sender, int itemID)
		{
			try
			{
				TPCalendarEntry entry = await FetchCalendarEntry(itemID);

				if (entry != null)
				{
					// Add to parent collection page items
					this.DeletedItems.Add(new TPCalendarEntry { ItemID = itemID, IsMultiDay = entry.IsMultiDay });

					// Update today's entries, if any
					RefreshAllItems(false);

					// If the deletion was made to the calendar day this entry page is displaying, alert user.
					if (entry.StartTime.Date == _fetchEntriesDate.ConvertToLocalTimeFromUTC().Date && !_viewingPopup)
					{
						_viewingPopup = true;
						bool result = await UserDialogs.Instance.ConfirmAsync("An event has been deleted on this day.", "Event Deleted", "Refresh", "Cancel");

						if (result)
						{
							await FetchCalendarEntriesForDateAsync();

							// To refresh the deletes, this must be done on the UI thread for Android
							if (Device.RuntimePlatform == Device.Android)
							{
								Device.BeginInvokeOnMainThread(() =>
								{
									DrawTelerikCalendar();
								});
							}
							else
							{
								DrawTelerikCalendar();
							}
						}
						else
						{
							AppSettings.CalendarViewShouldReset = true;
						}

						_viewingPopup = false;
					}
					else
					{
						AlertHelper.DeletedCalendarEventToast();
						AppSettings.CalendarViewShouldReset = true;
					}
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// A 403 shows the sign-out prompt but processing still continues. Any exception, including
		/// one caused by missing response data, is reported and alerted, and whatever is in entry
		/// at that moment is returned, which may be null.
		/// </summary>
		async Task<TPCalendarEntry> FetchCalendarEntry(int itemID)
		{
			TPCalendarEntry entry = null;

			try
			{
				IRestResponse<TPCalendarEntry> response = await RestHelper.GetCalendarEventAsync(AppSettings.AuthToken, itemID);

				if (response.StatusCode == HttpStatusCode.Forbidden)
					AppCommonHelper.SignOutPrompt();

				ResponseStatus statusResponse = response.ResponseStatus;
				HttpStatusCode statusCode = response.StatusCode;

				entry = response.Data;
				// StartTime is changed here to local time, so the date check in the push handlers
				// compares it with _fetchEntriesDate converted to local time.
				entry.StartTime = entry.StartTime.ConvertToLocalTimeFromUTC();
				entry.EndTime = entry.EndTime.ConvertToLocalTimeFromUTC();
				entry.DisplayStartTime = entry.StartTime;
				// A single-day entry gets its display end set to its start. For example, a
				// 09:00–10:00 entry shows 09:00–09:00, while a multi-day entry keeps its real
				// EndTime.
				entry.DisplayEndTime = entry.IsMultiDay ? entry.EndTime : entry.StartTime;
				if (entry.LastViewed != null)
					entry.LastViewed = entry.LastViewed.Value.ConvertToLocalTimeFromUTC();
				if (entry.LastEdited != null)
					entry.LastEdited = entry.LastEdited.Value.ConvertToLocalTimeFromUTC();

				return entry;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
				return entry;
			}
		}

		/// <summary>
		/// On a 403, a transport failure, a status other than OK or an exception, _entries is left
		/// unchanged and still holds the previously loaded entries. Unlike FetchCalendarEntry,
		/// StartTime and EndTime stay in UTC here, and only the Display times and the LastViewed
		/// and LastEdited values are made local.
		/// </summary>
		async Task FetchCalendarEntriesForDateAsync()
		{
			try
			{
				IRestResponse<List<TPCalendarEntry>> response = await RestHelper.GetCalendarEventsForDateAsync(AppSettings.AuthToken, _fetchEntriesDate);

				if (response.StatusCode == HttpStatusCode.Forbidden)
				{
					AppCommonHelper.SignOutPrompt();

					return;
				}
				if (response.ResponseStatus != ResponseStatus.Completed)
				{
					await AlertHelper.DisplayConnectionErrorAlert(this);

					return;
				}
				if (response.StatusCode != HttpStatusCode.OK)
				{
					await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve calendar events. Please try again.", "OK");

					return;
				}

				_entries = response.Data.OrderByDescending(e => e.StartTime).ToList();

				foreach (var entry in _entries)
				{
					// Set (display) last viewed property if user is not calendar event owner
					if (entry.OwnerID != AppSettings.UserID)
					{
						// Entries owned by another user are marked as no longer new and queued in
						// the parent's EditedItems, so the parent page sees them as viewed. Each
						// fetch queues them again.
						entry.IsNew = false;

						_parentPage.EditedItems.Add(entry);
					}

					entry.DisplayStartTime = entry.StartTime.ConvertToLocalTimeFromUTC();
					// Here DisplayEndTime is always the real end time, whether or not the entry is
					// multi-day.
					entry.DisplayEndTime = entry.EndTime.ConvertToLocalTimeFromUTC();
					if (entry.LastViewed != null)
						entry.LastViewed = entry.LastViewed.Value.ConvertToLocalTimeFromUTC();
					if (entry.LastEdited != null)
						entry.LastEdited = entry.LastEdited.Value.ConvertToLocalTimeFromUTC();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
			}
			
		}

		/// <summary>
		/// The collection is cleared outside the try and then rebuilt in CreatedWhen-descending
		/// order. The same bound collection is returned both on success and after a caught
		/// exception.
		/// </summary>
		ObservableCollection<TPCalendarAppointment> DrawTelerikCalendar()
		{
			_appointments.Clear();

			try
			{
				foreach (TPCalendarEntry entry in _entries.OrderByDescending(e => e.CreatedWhen))
				{
					TPCalendarAppointment newEntry = new TPCalendarAppointment()
					{
						StartDate = entry.DisplayStartTime,
						EndDate = entry.DisplayEndTime,
						Title = entry.Subject,
						Detail = entry.Notes
					};

					// The user's own entries get the hex teal colour, and other users' entries get
					// LightGray.
					if (entry.OwnerID == AppSettings.UserID)
					{
						newEntry.Color = Color.FromHex("#00b3b3");
					}
					else if (entry.OwnerID != AppSettings.UserID)
					{
						newEntry.Color = Color.LightGray;
					}

					_appointments.Add(newEntry);
				}

				return _appointments;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				return _appointments;
			}
		}
	}
}
