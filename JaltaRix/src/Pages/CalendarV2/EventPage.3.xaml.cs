/*
 * A partial event-details page that creates a blank event, restricts its category choices and
 * converts stored text into typed values. The constructor shows today's date as a header and
 * builds an event owned by the selected participant. It then announces the event over
 * MessagingCenter and logs an analytics action. ApplyRuleSet removes request categories based on
 * the active participant's extension, then applies the rule-set result to the event's category.
 * Parse must run on an event whose string date fields are filled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Helpers.Analytics;
using JaltaRix.Helpers.Calendar;
using JaltaRix.Pages.Base;
using JaltaRix.Strings;
using JaltaRix.TPControls;
using PrideTor;
using PrideTor.Models.Calendar;
using PrideTor.Models.RuleSet;
using PrideTor.Objects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventPage : BaseContentPage
    {
        BasePage _owner;

        Event _e;

        /// <summary>
        /// Constructor for empty event page to create new event
        /// This opens from the Fab or the day view from timeload view
        /// </summary>
        /// <param name="owner">The calendar page that generated this event page</param>
        public EventPage(BasePage owner)
        {
            InitializeComponent();
            Title = CalendarStrings.Instance.TitleEventDetails;

            var n = new CultureInfo("en-US");
            // Each part is formatted with the fixed en-US culture and then upper-cased, so a
            // Monday the 4th of March reads "MONDAY, MAR 04" whatever the device language is.
            var dayHeaderLongDate = DateTime.Now.ToString("dddd", n).ToUpper() + ", " + DateTime.Now.ToString("MMM", n).ToUpper() + " " + DateTime.Now.ToString("dd", n).ToUpper();

            AppointmentDayHeader.IsVisible = true;
            EventDayTitleLabel.Text = dayHeaderLongDate;

            _owner = owner;
            _e = new Event();
            _e.AddControl = Event.AddControlType.Unique;
            _e.AllDayEvent = false;
            // The "selectedParticipant" entry must already be in the application properties,
            // because the dictionary indexer throws when the key is missing.
            _e.OwnerID = Application.Current.Properties["selectedParticipant"].ToString();
            MessagingCenter.Send(_owner, TPStrings.Instance.MSG_EventOpened_Intent, _e);

            // Analytics
            MapModelToDictionaryHelper.AddItem(this.GetType().Name);
            MapModelToDictionaryHelper.AddItem("");
            MapModelToDictionaryHelper.AddItem("Open", Parameters.Event.ActionKey);
            MapModelToDictionaryHelper.AddItem("Appointment", Parameters.Event.TypeKey);

            Analytics.SendEvent(Events.EventActionCompleted);
        }

        void ApplyRuleSet()
        {
            // Pruning happens only for events with a negative EventID added as Unique or Status.
            // With no active participant, both request categories are removed.
            if (_e.EventID < 0 && (_e.AddControl == Event.AddControlType.Unique || _e.AddControl == Event.AddControlType.Status))
            {
                if (TPParticipant.ActiveParticipant != null)
                {
                    if (TPParticipant.ActiveParticipant.Extension == "mom1")
                    {
                        CategoryType.Remove(TPConfig.CategoryType.Mom2Request);
                    }
                    else if (TPParticipant.ActiveParticipant.Extension == "dad1")
                    {
                        CategoryType.Remove(TPConfig.CategoryType.Dad2Request);
                    }
                }
                else
                {
                    CategoryType.Remove(TPConfig.CategoryType.Mom2Request);
                    CategoryType.Remove(TPConfig.CategoryType.Dad2Request);
                }
            }

            // A null result leaves the event's category unchanged. Modified and Warning both take
            // the replacement from CategoryType at the index given by ModificationSource.
            RuleResult<TPConfig.CategoryType> categoryTypeFilter = TPLogic.Instance.RetrieveRuleSetForUnauthorizedModificationOfEventCategoryType(_e.CategoryType, CategoryType);

            if (categoryTypeFilter != null)
            {
                if (categoryTypeFilter.ResultType == ResultType.Modified)
                {
                    if (_e.AddControl == Event.AddControlType.Unique)
                    {
                        for (int i = 0; i < _e.eventCategories.Count; i++)
                        {
                            if (_e.eventCategories[i].CategoryType == _e.CategoryType)
                            {
                                _e.eventCategories[i].CategoryType = (TPConfig.CategoryType)CategoryType[categoryTypeFilter.ModificationSource];
                                break;
                            }
                        }
                    }

                    _e.CategoryType = (TPConfig.CategoryType)CategoryType[categoryTypeFilter.ModificationSource];
                }
                else if (categoryTypeFilter.ResultType == ResultType.Warning)
                {
                    _e.CategoryType = (TPConfig.CategoryType)CategoryType[categoryTypeFilter.ModificationSource];
                }
            }
        }

        async Task Parse()
        {
            _e.EventDescription = await MIMEParser.ParseMimeAsync(_e.EventDescription);
            // With no stored creation date, the start time is used instead, and DateTime.Parse
            // reads it with the current culture.
            _e.CreationDate = !string.IsNullOrEmpty(_e.sCreationDate) ? DateTime.Parse(_e.sCreationDate) : DateTime.Parse(_e.StartDateTime);
            // There is no fallback here, so sLastEditDate must hold a parseable date.
            _e.LastEditDate = DateTime.Parse(_e.sLastEditDate);
            _e.LastReadDate = !string.IsNullOrEmpty(_e.sLastReadDate) ? DateTime.Parse(_e.sLastReadDate) : _e.LastReadDate = _e.CreationDate;
        }
    }
}
