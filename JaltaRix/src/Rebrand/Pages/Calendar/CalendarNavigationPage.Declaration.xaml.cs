using System;
using Acr.UserDialogs;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml.Controls;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DayOfWeek = System.DayOfWeek;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
    };
}
