namespace JaltaRix.Rebrand.Xaml.Components {
    using System;
    using System.Reflection;
    using System.Diagnostics.CodeAnalysis;
    using System.CodeDom.Compiler;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    /// <summary>
    ///  Component used to build the rrule repeat criteria
    /// </summary>
    public partial class CalendarRRuleBuilder : Xamarin.Forms.ContentView {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
                var resourceLoader = new Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery
                {
                    AssemblyName = typeof(CalendarRRuleBuilder).GetTypeInfo().Assembly.GetName(),
                    ResourcePath = "Rebrand/Xaml/Components/CalendarRRuleBuilder/CalendarRRuleBuilder.xaml"
                };
                resourceLoader.Instance = this;
                if (Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoader)) {
                    __InitComponentRuntime();
                    return;
                }
            }
            if ((Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null)) {
                if ((Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null)) {
                    __InitComponentRuntime();
                    return;
                }
            }
            JaltaRix.Rebrand.Xaml.BCLabelBold RepeatLabel = new JaltaRix.Rebrand.Xaml.BCLabelBold();
            JaltaRix.Rebrand.Xaml.PrimaryButton DailyFrequencyButton = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.PrimaryButton WeeklyFrequencyButton = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.PrimaryButton MonthlyFrequencyButton = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.ListStackLayout RepeatFrequencyButtonsLayout = new JaltaRix.Rebrand.Xaml.ListStackLayout();
            JaltaRix.Rebrand.Xaml.ListStackLayout RepeatTypeLayout = new JaltaRix.Rebrand.Xaml.ListStackLayout();
            JaltaRix.Rebrand.Xaml.BCLabelBold repeatsEveryLabel = new JaltaRix.Rebrand.Xaml.BCLabelBold();
            string[] dailyIntervals = new string[] {
                    "day",
                    "2 days",
                    "3 days",
                    "4 days",
                    "5 days",
                    "6 days",
                    "7 days",
                    "8 days",
                    "9 days",
                    "10 days"};
            JaltaRix.TPPicker DailyIntervalPicker = new JaltaRix.TPPicker();
            Xamarin.Forms.Image DailyIntervalPickerDropdown = new Xamarin.Forms.Image();
            Xamarin.Forms.StackLayout DailyIntervalPickerStackLayout = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.Frame DailyIntervalPickerFrame = new Xamarin.Forms.Frame();
            string[] weeklyIntervals = new string[] {
                    "week",
                    "2 weeks",
                    "3 weeks",
                    "4 weeks",
                    "5 weeks",
                    "6 weeks",
                    "7 weeks",
                    "8 weeks",
                    "9 weeks",
                    "10 weeks"};
            JaltaRix.TPPicker WeeklyIntervalPicker = new JaltaRix.TPPicker();
            Xamarin.Forms.Image WeeklyIntervalPickerDropdown = new Xamarin.Forms.Image();
            Xamarin.Forms.StackLayout WeeklyIntervalPickerStackLayout = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.Frame WeeklyIntervalPickerFrame = new Xamarin.Forms.Frame();
            string[] monthlyIntervals = new string[] {
                    "month",
                    "2 months",
                    "3 months",
                    "4 months",
                    "5 months",
                    "6 months",
                    "7 months",
                    "8 months",
                    "9 months",
                    "10 months"};
            JaltaRix.TPPicker MonthlyIntervalPicker = new JaltaRix.TPPicker();
            Xamarin.Forms.Image MonthlyIntervalPickerDropdown = new Xamarin.Forms.Image();
            Xamarin.Forms.StackLayout MonthlyIntervalPickerStackLayout = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.Frame MonthlyIntervalPickerFrame = new Xamarin.Forms.Frame();
            JaltaRix.Rebrand.Xaml.BCLabelBold MonthlyDescriptorLabel = new JaltaRix.Rebrand.Xaml.BCLabelBold();
            JaltaRix.TPPicker MonthlyPositionPicker = new JaltaRix.TPPicker();
            Xamarin.Forms.Image MonthlyPositionPickerDropdown = new Xamarin.Forms.Image();
            Xamarin.Forms.StackLayout MonthlyPositionPickerStackLayout = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.Frame MonthlyPositionPickerLayout = new Xamarin.Forms.Frame();
            JaltaRix.Rebrand.Xaml.ListStackLayout RepeatFrequencyLayout = new JaltaRix.Rebrand.Xaml.ListStackLayout();
            JaltaRix.Rebrand.Xaml.BCLabelBold DaysOnLabel = new JaltaRix.Rebrand.Xaml.BCLabelBold();
            JaltaRix.Rebrand.Xaml.PrimaryButton MondayToggle = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.PrimaryButton TuesdayToggle = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.PrimaryButton WednesdayToggle = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.PrimaryButton ThursdayToggle = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.PrimaryButton FridayToggle = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.PrimaryButton SaturdayToggle = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.PrimaryButton SundayToggle = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            Xamarin.Forms.FlexLayout DayTogglesGrid = new Xamarin.Forms.FlexLayout();
            JaltaRix.Rebrand.Xaml.ListStackLayout RepeatFrequencyOnDaysLayout = new JaltaRix.Rebrand.Xaml.ListStackLayout();
            JaltaRix.Rebrand.Xaml.BCLabelBold stopRepeatingLabel = new JaltaRix.Rebrand.Xaml.BCLabelBold();
            JaltaRix.Rebrand.Xaml.PrimaryButton UntilTypeNeverButton = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.PrimaryButton UntilTypeOnDateButton = new JaltaRix.Rebrand.Xaml.PrimaryButton();
            JaltaRix.Rebrand.Xaml.ListStackLayout UntilTypeButtonsLayout = new JaltaRix.Rebrand.Xaml.ListStackLayout();
            JaltaRix.Rebrand.Xaml.Components.FormDatePicker RRuleUntilDatePicker = new JaltaRix.Rebrand.Xaml.Components.FormDatePicker();
            JaltaRix.Rebrand.Xaml.ListStackLayout UntilTypeLayout = new JaltaRix.Rebrand.Xaml.ListStackLayout();
            JaltaRix.Rebrand.Xaml.ListStackLayout RepeatUntilLayout = new JaltaRix.Rebrand.Xaml.ListStackLayout();
            JaltaRix.Rebrand.Xaml.BCLabel RepeatTextLabel = new JaltaRix.Rebrand.Xaml.BCLabel();
            Xamarin.Forms.Frame RepeatDescriptionFrame = new Xamarin.Forms.Frame();
            JaltaRix.Rebrand.Xaml.ListStackLayout RepeatDescriptionLayout = new JaltaRix.Rebrand.Xaml.ListStackLayout();
            JaltaRix.Rebrand.Xaml.ListStackLayout RRuleBuildLayout = new JaltaRix.Rebrand.Xaml.ListStackLayout();
            CalendarRRuleBuilder @this = this;
            global::Xamarin.Forms.Internals.INameScope nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(@this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(@this, nameScope);
            nameScope.RegisterName("this", @this);
            if (@this.StyleId == null) {
                @this.StyleId = "this";
            }
            nameScope.RegisterName("RRuleBuildLayout", RRuleBuildLayout);
            if (RRuleBuildLayout.StyleId == null) {
                RRuleBuildLayout.StyleId = "RRuleBuildLayout";
            }
            nameScope.RegisterName("RepeatTypeLayout", RepeatTypeLayout);
            if (RepeatTypeLayout.StyleId == null) {
                RepeatTypeLayout.StyleId = "RepeatTypeLayout";
            }
            nameScope.RegisterName("DailyFrequencyButton", DailyFrequencyButton);
            if (DailyFrequencyButton.StyleId == null) {
                DailyFrequencyButton.StyleId = "DailyFrequencyButton";
            }
            nameScope.RegisterName("WeeklyFrequencyButton", WeeklyFrequencyButton);
            if (WeeklyFrequencyButton.StyleId == null) {
                WeeklyFrequencyButton.StyleId = "WeeklyFrequencyButton";
            }
            nameScope.RegisterName("MonthlyFrequencyButton", MonthlyFrequencyButton);
            if (MonthlyFrequencyButton.StyleId == null) {
                MonthlyFrequencyButton.StyleId = "MonthlyFrequencyButton";
            }
            nameScope.RegisterName("RepeatFrequencyLayout", RepeatFrequencyLayout);
            if (RepeatFrequencyLayout.StyleId == null) {
                RepeatFrequencyLayout.StyleId = "RepeatFrequencyLayout";
            }
            nameScope.RegisterName("DailyIntervalPickerFrame", DailyIntervalPickerFrame);
            if (DailyIntervalPickerFrame.StyleId == null) {
                DailyIntervalPickerFrame.StyleId = "DailyIntervalPickerFrame";
            }
            nameScope.RegisterName("DailyIntervalPicker", DailyIntervalPicker);
            if (DailyIntervalPicker.StyleId == null) {
                DailyIntervalPicker.StyleId = "DailyIntervalPicker";
            }
            nameScope.RegisterName("WeeklyIntervalPickerFrame", WeeklyIntervalPickerFrame);
            if (WeeklyIntervalPickerFrame.StyleId == null) {
                WeeklyIntervalPickerFrame.StyleId = "WeeklyIntervalPickerFrame";
            }
            nameScope.RegisterName("WeeklyIntervalPicker", WeeklyIntervalPicker);
            if (WeeklyIntervalPicker.StyleId == null) {
                WeeklyIntervalPicker.StyleId = "WeeklyIntervalPicker";
            }
            nameScope.RegisterName("MonthlyIntervalPickerFrame", MonthlyIntervalPickerFrame);
            if (MonthlyIntervalPickerFrame.StyleId == null) {
                MonthlyIntervalPickerFrame.StyleId = "MonthlyIntervalPickerFrame";
            }
            nameScope.RegisterName("MonthlyIntervalPicker", MonthlyIntervalPicker);
            if (MonthlyIntervalPicker.StyleId == null) {
                MonthlyIntervalPicker.StyleId = "MonthlyIntervalPicker";
            }
            nameScope.RegisterName("MonthlyDescriptorLabel", MonthlyDescriptorLabel);
            if (MonthlyDescriptorLabel.StyleId == null) {
                MonthlyDescriptorLabel.StyleId = "MonthlyDescriptorLabel";
            }
            nameScope.RegisterName("MonthlyPositionPickerLayout", MonthlyPositionPickerLayout);
            if (MonthlyPositionPickerLayout.StyleId == null) {
                MonthlyPositionPickerLayout.StyleId = "MonthlyPositionPickerLayout";
            }
            nameScope.RegisterName("MonthlyPositionPicker", MonthlyPositionPicker);
            if (MonthlyPositionPicker.StyleId == null) {
                MonthlyPositionPicker.StyleId = "MonthlyPositionPicker";
            }
            nameScope.RegisterName("RepeatFrequencyOnDaysLayout", RepeatFrequencyOnDaysLayout);
            if (RepeatFrequencyOnDaysLayout.StyleId == null) {
                RepeatFrequencyOnDaysLayout.StyleId = "RepeatFrequencyOnDaysLayout";
            }
            nameScope.RegisterName("DaysOnLabel", DaysOnLabel);
            if (DaysOnLabel.StyleId == null) {
                DaysOnLabel.StyleId = "DaysOnLabel";
            }
            nameScope.RegisterName("DayTogglesGrid", DayTogglesGrid);
            if (DayTogglesGrid.StyleId == null) {
                DayTogglesGrid.StyleId = "DayTogglesGrid";
            }
            nameScope.RegisterName("MondayToggle", MondayToggle);
            if (MondayToggle.StyleId == null) {
                MondayToggle.StyleId = "MondayToggle";
            }
            nameScope.RegisterName("TuesdayToggle", TuesdayToggle);
            if (TuesdayToggle.StyleId == null) {
                TuesdayToggle.StyleId = "TuesdayToggle";
            }
            nameScope.RegisterName("WednesdayToggle", WednesdayToggle);
            if (WednesdayToggle.StyleId == null) {
                WednesdayToggle.StyleId = "WednesdayToggle";
            }
            nameScope.RegisterName("ThursdayToggle", ThursdayToggle);
            if (ThursdayToggle.StyleId == null) {
                ThursdayToggle.StyleId = "ThursdayToggle";
            }
            nameScope.RegisterName("FridayToggle", FridayToggle);
            if (FridayToggle.StyleId == null) {
                FridayToggle.StyleId = "FridayToggle";
            }
            nameScope.RegisterName("SaturdayToggle", SaturdayToggle);
            if (SaturdayToggle.StyleId == null) {
                SaturdayToggle.StyleId = "SaturdayToggle";
            }
            nameScope.RegisterName("SundayToggle", SundayToggle);
            if (SundayToggle.StyleId == null) {
                SundayToggle.StyleId = "SundayToggle";
            }
            nameScope.RegisterName("RepeatUntilLayout", RepeatUntilLayout);
            if (RepeatUntilLayout.StyleId == null) {
                RepeatUntilLayout.StyleId = "RepeatUntilLayout";
            }
            nameScope.RegisterName("UntilTypeNeverButton", UntilTypeNeverButton);
            if (UntilTypeNeverButton.StyleId == null) {
                UntilTypeNeverButton.StyleId = "UntilTypeNeverButton";
            }
            nameScope.RegisterName("UntilTypeOnDateButton", UntilTypeOnDateButton);
            if (UntilTypeOnDateButton.StyleId == null) {
                UntilTypeOnDateButton.StyleId = "UntilTypeOnDateButton";
            }
            nameScope.RegisterName("RRuleUntilDatePicker", RRuleUntilDatePicker);
            if (RRuleUntilDatePicker.StyleId == null) {
                RRuleUntilDatePicker.StyleId = "RRuleUntilDatePicker";
            }
            nameScope.RegisterName("RepeatDescriptionLayout", RepeatDescriptionLayout);
            if (RepeatDescriptionLayout.StyleId == null) {
                RepeatDescriptionLayout.StyleId = "RepeatDescriptionLayout";
            }
            nameScope.RegisterName("RepeatTextLabel", RepeatTextLabel);
            if (RepeatTextLabel.StyleId == null) {
                RepeatTextLabel.StyleId = "RepeatTextLabel";
            }
            this.@this = @this;
            this.RRuleBuildLayout = RRuleBuildLayout;
            this.RepeatTypeLayout = RepeatTypeLayout;
            this.DailyFrequencyButton = DailyFrequencyButton;
            this.WeeklyFrequencyButton = WeeklyFrequencyButton;
            this.MonthlyFrequencyButton = MonthlyFrequencyButton;
            this.RepeatFrequencyLayout = RepeatFrequencyLayout;
            this.DailyIntervalPickerFrame = DailyIntervalPickerFrame;
            this.DailyIntervalPicker = DailyIntervalPicker;
            this.WeeklyIntervalPickerFrame = WeeklyIntervalPickerFrame;
            this.WeeklyIntervalPicker = WeeklyIntervalPicker;
            this.MonthlyIntervalPickerFrame = MonthlyIntervalPickerFrame;
            this.MonthlyIntervalPicker = MonthlyIntervalPicker;
            this.MonthlyDescriptorLabel = MonthlyDescriptorLabel;
            this.MonthlyPositionPickerLayout = MonthlyPositionPickerLayout;
            this.MonthlyPositionPicker = MonthlyPositionPicker;
            this.RepeatFrequencyOnDaysLayout = RepeatFrequencyOnDaysLayout;
            this.DaysOnLabel = DaysOnLabel;
            this.DayTogglesGrid = DayTogglesGrid;
            this.MondayToggle = MondayToggle;
            this.TuesdayToggle = TuesdayToggle;
            this.WednesdayToggle = WednesdayToggle;
            this.ThursdayToggle = ThursdayToggle;
            this.FridayToggle = FridayToggle;
            this.SaturdayToggle = SaturdayToggle;
            this.SundayToggle = SundayToggle;
            this.RepeatUntilLayout = RepeatUntilLayout;
            this.UntilTypeNeverButton = UntilTypeNeverButton;
            this.UntilTypeOnDateButton = UntilTypeOnDateButton;
            this.RRuleUntilDatePicker = RRuleUntilDatePicker;
            this.RepeatDescriptionLayout = RepeatDescriptionLayout;
            this.RepeatTextLabel = RepeatTextLabel;
            Xamarin.Forms.ResourceDictionary appResources = Xamarin.Forms.Application.Current.Resources;
            RRuleBuildLayout.SetValue(Xamarin.Forms.BindableObject.BindingContextProperty, @this);
            RRuleBuildLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 8.0);
            RepeatTypeLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 8.0);
            RepeatLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 18.0);
            RepeatLabel.SetValue(Xamarin.Forms.Label.TextProperty, "How often does this event repeat?");
            RepeatTypeLayout.Children.Add(RepeatLabel);
            RepeatFrequencyButtonsLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            RepeatFrequencyButtonsLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 4.0);
            DailyFrequencyButton.Clicked += new System.EventHandler(this.DailyFrequencyButton_Clicked);
            DailyFrequencyButton.SetValue(Xamarin.Forms.Button.TextProperty, "Daily");
            DailyFrequencyButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            DailyFrequencyButton.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            DailyFrequencyButton.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            DailyFrequencyButton.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            DailyFrequencyButton.SetValue(Xamarin.Forms.Button.FontSizeProperty, 16.0);
            DailyFrequencyButton.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(25, 0));
            RepeatFrequencyButtonsLayout.Children.Add(DailyFrequencyButton);
            WeeklyFrequencyButton.Clicked += new System.EventHandler(this.WeeklyFrequencyButton_Clicked);
            WeeklyFrequencyButton.SetValue(Xamarin.Forms.Button.TextProperty, "Weekly");
            WeeklyFrequencyButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            WeeklyFrequencyButton.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            WeeklyFrequencyButton.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            WeeklyFrequencyButton.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            WeeklyFrequencyButton.SetValue(Xamarin.Forms.Button.FontSizeProperty, 16.0);
            WeeklyFrequencyButton.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(25, 0));
            RepeatFrequencyButtonsLayout.Children.Add(WeeklyFrequencyButton);
            MonthlyFrequencyButton.Clicked += new System.EventHandler(this.MonthlyFrequencyButton_Clicked);
            MonthlyFrequencyButton.SetValue(Xamarin.Forms.Button.TextProperty, "Monthly");
            MonthlyFrequencyButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            MonthlyFrequencyButton.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            MonthlyFrequencyButton.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            MonthlyFrequencyButton.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            MonthlyFrequencyButton.SetValue(Xamarin.Forms.Button.FontSizeProperty, 16.0);
            MonthlyFrequencyButton.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(25, 0));
            RepeatFrequencyButtonsLayout.Children.Add(MonthlyFrequencyButton);
            RepeatTypeLayout.Children.Add(RepeatFrequencyButtonsLayout);
            RRuleBuildLayout.Children.Add(RepeatTypeLayout);
            RepeatFrequencyLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 8.0);
            repeatsEveryLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 18.0);
            repeatsEveryLabel.SetValue(Xamarin.Forms.Label.TextProperty, "Repeats every");
            RepeatFrequencyLayout.Children.Add(repeatsEveryLabel);
            DailyIntervalPickerFrame.SetValue(Xamarin.Forms.Frame.HasShadowProperty, false);
            DailyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            DailyIntervalPickerFrame.SetValue(Xamarin.Forms.Frame.BorderColorProperty, new Xamarin.Forms.Color(0.5921568870544434, 0.5921568870544434, 0.5921568870544434, 1));
            DailyIntervalPickerFrame.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(10, 0, 10, 0));
            DailyIntervalPickerFrame.SetValue(Xamarin.Forms.Frame.CornerRadiusProperty, 13F);
            DailyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 50.0);
            DailyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 50.0);
            DailyIntervalPickerStackLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            DailyIntervalPicker.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            DailyIntervalPicker.SetValue(Xamarin.Forms.Picker.TitleProperty, "Every...");
            DailyIntervalPicker.SetValue(Xamarin.Forms.Picker.TextColorProperty, Xamarin.Forms.Color.Black);
            DailyIntervalPicker.SelectedIndexChanged += new System.EventHandler(this.DailyIntervalPicker_SelectedIndexChanged);
            DailyIntervalPicker.SetValue(Xamarin.Forms.Picker.ItemsSourceProperty, dailyIntervals);
            DailyIntervalPickerStackLayout.Children.Add(DailyIntervalPicker);
            DailyIntervalPickerDropdown.SetValue(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("chevron_down_regular"));
            DailyIntervalPickerStackLayout.Children.Add(DailyIntervalPickerDropdown);
            DailyIntervalPickerFrame.SetValue(Xamarin.Forms.ContentView.ContentProperty, DailyIntervalPickerStackLayout);
            RepeatFrequencyLayout.Children.Add(DailyIntervalPickerFrame);
            WeeklyIntervalPickerFrame.SetValue(Xamarin.Forms.Frame.HasShadowProperty, false);
            WeeklyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            WeeklyIntervalPickerFrame.SetValue(Xamarin.Forms.Frame.BorderColorProperty, new Xamarin.Forms.Color(0.5921568870544434, 0.5921568870544434, 0.5921568870544434, 1));
            WeeklyIntervalPickerFrame.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(10, 0, 10, 0));
            WeeklyIntervalPickerFrame.SetValue(Xamarin.Forms.Frame.CornerRadiusProperty, 13F);
            WeeklyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 50.0);
            WeeklyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 50.0);
            WeeklyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            WeeklyIntervalPickerStackLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            WeeklyIntervalPicker.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            WeeklyIntervalPicker.SetValue(Xamarin.Forms.Picker.TitleProperty, "Every...");
            WeeklyIntervalPicker.SetValue(Xamarin.Forms.Picker.TextColorProperty, Xamarin.Forms.Color.Black);
            WeeklyIntervalPicker.SelectedIndexChanged += new System.EventHandler(this.WeeklyIntervalPicker_SelectedIndexChanged);
            WeeklyIntervalPicker.SetValue(Xamarin.Forms.Picker.ItemsSourceProperty, weeklyIntervals);
            WeeklyIntervalPickerStackLayout.Children.Add(WeeklyIntervalPicker);
            WeeklyIntervalPickerDropdown.SetValue(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("chevron_down_regular"));
            WeeklyIntervalPickerStackLayout.Children.Add(WeeklyIntervalPickerDropdown);
            WeeklyIntervalPickerFrame.SetValue(Xamarin.Forms.ContentView.ContentProperty, WeeklyIntervalPickerStackLayout);
            RepeatFrequencyLayout.Children.Add(WeeklyIntervalPickerFrame);
            MonthlyIntervalPickerFrame.SetValue(Xamarin.Forms.Frame.HasShadowProperty, false);
            MonthlyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            MonthlyIntervalPickerFrame.SetValue(Xamarin.Forms.Frame.BorderColorProperty, new Xamarin.Forms.Color(0.5921568870544434, 0.5921568870544434, 0.5921568870544434, 1));
            MonthlyIntervalPickerFrame.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(10, 0, 10, 0));
            MonthlyIntervalPickerFrame.SetValue(Xamarin.Forms.Frame.CornerRadiusProperty, 13F);
            MonthlyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 50.0);
            MonthlyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 50.0);
            MonthlyIntervalPickerFrame.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            MonthlyIntervalPickerStackLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            MonthlyIntervalPicker.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            MonthlyIntervalPicker.SetValue(Xamarin.Forms.Picker.TitleProperty, "Every...");
            MonthlyIntervalPicker.SetValue(Xamarin.Forms.Picker.TextColorProperty, Xamarin.Forms.Color.Black);
            MonthlyIntervalPicker.SelectedIndexChanged += new System.EventHandler(this.MonthlyIntervalPicker_SelectedIndexChanged);
            MonthlyIntervalPicker.SetValue(Xamarin.Forms.Picker.ItemsSourceProperty, monthlyIntervals);
            MonthlyIntervalPickerStackLayout.Children.Add(MonthlyIntervalPicker);
            MonthlyIntervalPickerDropdown.SetValue(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("chevron_down_regular"));
            MonthlyIntervalPickerStackLayout.Children.Add(MonthlyIntervalPickerDropdown);
            MonthlyIntervalPickerFrame.SetValue(Xamarin.Forms.ContentView.ContentProperty, MonthlyIntervalPickerStackLayout);
            RepeatFrequencyLayout.Children.Add(MonthlyIntervalPickerFrame);
            MonthlyDescriptorLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 18.0);
            MonthlyDescriptorLabel.SetValue(Xamarin.Forms.Label.TextProperty, "on the");
            MonthlyDescriptorLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
            MonthlyDescriptorLabel.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            RepeatFrequencyLayout.Children.Add(MonthlyDescriptorLabel);
            MonthlyPositionPickerLayout.SetValue(Xamarin.Forms.Frame.HasShadowProperty, false);
            MonthlyPositionPickerLayout.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            MonthlyPositionPickerLayout.SetValue(Xamarin.Forms.Frame.BorderColorProperty, new Xamarin.Forms.Color(0.5921568870544434, 0.5921568870544434, 0.5921568870544434, 1));
            MonthlyPositionPickerLayout.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(10, 0, 10, 0));
            MonthlyPositionPickerLayout.SetValue(Xamarin.Forms.Frame.CornerRadiusProperty, 13F);
            MonthlyPositionPickerLayout.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 50.0);
            MonthlyPositionPickerLayout.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 50.0);
            MonthlyPositionPickerLayout.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, false);
            MonthlyPositionPickerStackLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            MonthlyPositionPicker.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            MonthlyPositionPicker.SetValue(Xamarin.Forms.Picker.TitleProperty, "Every..");
            MonthlyPositionPicker.SetValue(Xamarin.Forms.Picker.TextColorProperty, Xamarin.Forms.Color.Black);
            MonthlyPositionPicker.SelectedIndexChanged += new System.EventHandler(this.MonthlyPositionPicker_SelectedIndexChanged);
            MonthlyPositionPickerStackLayout.Children.Add(MonthlyPositionPicker);
            MonthlyPositionPickerDropdown.SetValue(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("chevron_down_regular"));
            MonthlyPositionPickerStackLayout.Children.Add(MonthlyPositionPickerDropdown);
            MonthlyPositionPickerLayout.SetValue(Xamarin.Forms.ContentView.ContentProperty, MonthlyPositionPickerStackLayout);
            RepeatFrequencyLayout.Children.Add(MonthlyPositionPickerLayout);
            RRuleBuildLayout.Children.Add(RepeatFrequencyLayout);
            RepeatFrequencyOnDaysLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 8.0);
            DaysOnLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 18.0);
            DaysOnLabel.SetValue(Xamarin.Forms.Label.TextProperty, "on");
            RepeatFrequencyOnDaysLayout.Children.Add(DaysOnLabel);
            DayTogglesGrid.SetValue(Xamarin.Forms.FlexLayout.WrapProperty, Xamarin.Forms.FlexWrap.Wrap);
            DayTogglesGrid.SetValue(Xamarin.Forms.FlexLayout.JustifyContentProperty, Xamarin.Forms.FlexJustify.SpaceBetween);
            DayTogglesGrid.SetValue(Xamarin.Forms.FlexLayout.AlignContentProperty, Xamarin.Forms.FlexAlignContent.Start);
            DayTogglesGrid.SetValue(Xamarin.Forms.FlexLayout.AlignItemsProperty, Xamarin.Forms.FlexAlignItems.Start);
            DayTogglesGrid.SetValue(Xamarin.Forms.FlexLayout.DirectionProperty, Xamarin.Forms.FlexDirection.Row);
            MondayToggle.SetValue(Xamarin.Forms.Button.TextProperty, "Mon");
            MondayToggle.TextColor = ((Xamarin.Forms.Color)(appResources["NeutralsCharcoal"]));
            MondayToggle.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(0));
            MondayToggle.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            MondayToggle.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            MondayToggle.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            MondayToggle.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            MondayToggle.SetValue(Xamarin.Forms.Button.CornerRadiusProperty, 26);
            MondayToggle.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 52.0);
            MondayToggle.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 52.0);
            MondayToggle.Clicked += new System.EventHandler(this.MondayToggle_Clicked);
            MondayToggle.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 4, 0, 0));
            DayTogglesGrid.Children.Add(MondayToggle);
            TuesdayToggle.SetValue(Xamarin.Forms.Button.TextProperty, "Tues");
            TuesdayToggle.TextColor = ((Xamarin.Forms.Color)(appResources["NeutralsCharcoal"]));
            TuesdayToggle.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(0));
            TuesdayToggle.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            TuesdayToggle.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            TuesdayToggle.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            TuesdayToggle.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            TuesdayToggle.SetValue(Xamarin.Forms.Button.CornerRadiusProperty, 26);
            TuesdayToggle.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 52.0);
            TuesdayToggle.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 52.0);
            TuesdayToggle.Clicked += new System.EventHandler(this.TuesdayToggle_Clicked);
            TuesdayToggle.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 4, 0, 0));
            DayTogglesGrid.Children.Add(TuesdayToggle);
            WednesdayToggle.SetValue(Xamarin.Forms.Button.TextProperty, "Wed");
            WednesdayToggle.TextColor = ((Xamarin.Forms.Color)(appResources["NeutralsCharcoal"]));
            WednesdayToggle.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(0));
            WednesdayToggle.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            WednesdayToggle.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            WednesdayToggle.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            WednesdayToggle.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            WednesdayToggle.SetValue(Xamarin.Forms.Button.CornerRadiusProperty, 26);
            WednesdayToggle.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 52.0);
            WednesdayToggle.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 52.0);
            WednesdayToggle.Clicked += new System.EventHandler(this.WednesdayToggle_Clicked);
            WednesdayToggle.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 4, 0, 0));
            DayTogglesGrid.Children.Add(WednesdayToggle);
            ThursdayToggle.SetValue(Xamarin.Forms.Button.TextProperty, "Thu");
            ThursdayToggle.TextColor = ((Xamarin.Forms.Color)(appResources["NeutralsCharcoal"]));
            ThursdayToggle.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(0));
            ThursdayToggle.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            ThursdayToggle.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            ThursdayToggle.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            ThursdayToggle.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            ThursdayToggle.SetValue(Xamarin.Forms.Button.CornerRadiusProperty, 26);
            ThursdayToggle.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 52.0);
            ThursdayToggle.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 52.0);
            ThursdayToggle.Clicked += new System.EventHandler(this.ThursdayToggle_Clicked);
            ThursdayToggle.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 4, 0, 0));
            DayTogglesGrid.Children.Add(ThursdayToggle);
            FridayToggle.SetValue(Xamarin.Forms.Button.TextProperty, "Fri");
            FridayToggle.TextColor = ((Xamarin.Forms.Color)(appResources["NeutralsCharcoal"]));
            FridayToggle.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(0));
            FridayToggle.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            FridayToggle.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            FridayToggle.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            FridayToggle.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            FridayToggle.SetValue(Xamarin.Forms.Button.CornerRadiusProperty, 26);
            FridayToggle.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 52.0);
            FridayToggle.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 52.0);
            FridayToggle.Clicked += new System.EventHandler(this.FridayToggle_Clicked);
            FridayToggle.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 4, 0, 0));
            DayTogglesGrid.Children.Add(FridayToggle);
            SaturdayToggle.SetValue(Xamarin.Forms.Button.TextProperty, "Sat");
            SaturdayToggle.TextColor = ((Xamarin.Forms.Color)(appResources["NeutralsCharcoal"]));
            SaturdayToggle.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(0));
            SaturdayToggle.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            SaturdayToggle.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            SaturdayToggle.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            SaturdayToggle.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            SaturdayToggle.SetValue(Xamarin.Forms.Button.CornerRadiusProperty, 26);
            SaturdayToggle.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 52.0);
            SaturdayToggle.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 52.0);
            SaturdayToggle.Clicked += new System.EventHandler(this.SaturdayToggle_Clicked);
            SaturdayToggle.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 4, 0, 0));
            DayTogglesGrid.Children.Add(SaturdayToggle);
            SundayToggle.SetValue(Xamarin.Forms.Button.TextProperty, "Sun");
            SundayToggle.TextColor = ((Xamarin.Forms.Color)(appResources["NeutralsCharcoal"]));
            SundayToggle.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(0));
            SundayToggle.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            SundayToggle.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            SundayToggle.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            SundayToggle.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            SundayToggle.SetValue(Xamarin.Forms.Button.CornerRadiusProperty, 25);
            SundayToggle.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 50.0);
            SundayToggle.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 50.0);
            SundayToggle.Clicked += new System.EventHandler(this.SundayToggle_Clicked);
            SundayToggle.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 4, 0, 0));
            DayTogglesGrid.Children.Add(SundayToggle);
            RepeatFrequencyOnDaysLayout.Children.Add(DayTogglesGrid);
            RRuleBuildLayout.Children.Add(RepeatFrequencyOnDaysLayout);
            RepeatUntilLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 8.0);
            stopRepeatingLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 18.0);
            stopRepeatingLabel.SetValue(Xamarin.Forms.Label.FontAttributesProperty, Xamarin.Forms.FontAttributes.Bold);
            stopRepeatingLabel.SetValue(Xamarin.Forms.Label.TextProperty, "Stop repeating this event");
            RepeatUntilLayout.Children.Add(stopRepeatingLabel);
            UntilTypeLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            UntilTypeButtonsLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            UntilTypeButtonsLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 4.0);
            UntilTypeButtonsLayout.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0));
            UntilTypeNeverButton.Clicked += new System.EventHandler(this.UntilTypeNeverButton_Clicked);
            UntilTypeNeverButton.SetValue(Xamarin.Forms.Button.TextProperty, "Never");
            UntilTypeNeverButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            UntilTypeNeverButton.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            UntilTypeNeverButton.BackgroundColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            UntilTypeNeverButton.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            UntilTypeNeverButton.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            UntilTypeNeverButton.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 40.0);
            UntilTypeNeverButton.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(16, 5));
            UntilTypeNeverButton.SetValue(Xamarin.Forms.VisualElement.MinimumWidthRequestProperty, 100.0);
            UntilTypeButtonsLayout.Children.Add(UntilTypeNeverButton);
            UntilTypeOnDateButton.Clicked += new System.EventHandler(this.UntilTypeOnDateButton_Clicked);
            UntilTypeOnDateButton.SetValue(Xamarin.Forms.Button.TextProperty, "On date");
            UntilTypeOnDateButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            UntilTypeOnDateButton.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            UntilTypeOnDateButton.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            UntilTypeOnDateButton.BorderColor = ((Xamarin.Forms.Color)(appResources["SecondaryLightBlue"]));
            UntilTypeOnDateButton.SetValue(Xamarin.Forms.Button.BorderWidthProperty, 2.0);
            UntilTypeOnDateButton.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 40.0);
            UntilTypeOnDateButton.SetValue(Xamarin.Forms.Button.PaddingProperty, new Xamarin.Forms.Thickness(16, 5));
            UntilTypeOnDateButton.SetValue(Xamarin.Forms.VisualElement.MinimumWidthRequestProperty, 100.0);
            UntilTypeButtonsLayout.Children.Add(UntilTypeOnDateButton);
            UntilTypeLayout.Children.Add(UntilTypeButtonsLayout);
            RRuleUntilDatePicker.SetValue(JaltaRix.Rebrand.Xaml.Components.FormDatePicker.ShowTitleLabelProperty, false);
            RRuleUntilDatePicker.OnDateSelected += new System.Action<Xamarin.Forms.DateChangedEventArgs>(this.RRuleUntilDatePicker_OnDateSelected);
            RRuleUntilDatePicker.SetValue(Xamarin.Forms.VisualElement.IsEnabledProperty, false);
            RRuleUntilDatePicker.SetValue(JaltaRix.Rebrand.Xaml.Components.FormDatePicker.EntryHeightProperty, 50);
            RRuleUntilDatePicker.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0));
            RRuleUntilDatePicker.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.EndAndExpand);
            UntilTypeLayout.Children.Add(RRuleUntilDatePicker);
            RepeatUntilLayout.Children.Add(UntilTypeLayout);
            RRuleBuildLayout.Children.Add(RepeatUntilLayout);
            RepeatDescriptionLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 8.0);
            RepeatDescriptionLayout.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(0, 12, 0, 25));
            RepeatDescriptionFrame.SetValue(Xamarin.Forms.Frame.HasShadowProperty, false);
            RepeatDescriptionFrame.BackgroundColor = ((Xamarin.Forms.Color)(appResources["NeutralsPaleLilac"]));
            RepeatDescriptionFrame.SetValue(Xamarin.Forms.Frame.CornerRadiusProperty, 5F);
            RepeatDescriptionFrame.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(10));
            RepeatTextLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 14.0);
            RepeatDescriptionFrame.SetValue(Xamarin.Forms.ContentView.ContentProperty, RepeatTextLabel);
            RepeatDescriptionLayout.Children.Add(RepeatDescriptionFrame);
            RRuleBuildLayout.Children.Add(RepeatDescriptionLayout);
            this.SetValue(Xamarin.Forms.ContentView.ContentProperty, RRuleBuildLayout);
        }
    }
}
