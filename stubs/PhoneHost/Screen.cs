// Stands in for the phone's screen and touch (Xamarin.Forms.Android's renderers and dialogs): which page shows
// (popup, modal, navigation/flyout page), Appearing/Disappearing as pages come and go, the page's elements as
// numbered text lines, typing, taps, the back button, Forms' alert/action sheet/prompt dialogs and the pickers'
// dialogs answered by typed commands, since there is no phone screen here.
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Rg.Plugins.Popup.Services;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public static class Screen
    {
        private static readonly List<object> Dialogs = new List<object>();
        private static List<Page> _shown = new List<Page>();

        // The picker whose dialog is open (Picker, DatePicker or TimePicker), as Android's renderers open one when the
        // view is tapped or focused by code; and the pickers whose focus requests the screen listens to.
        private static VisualElement _picker;
        private static readonly ConditionalWeakTable<VisualElement, object> Hooked = new ConditionalWeakTable<VisualElement, object>();

        /// <summary>Set while a command runs: the screen is shown after it, so dialogs are not announced.</summary>
        public static bool Busy { get; set; }

        /// <summary>One numbered line of the page shown: its text and what a tap or typing does to it.</summary>
        private class Item
        {
            public string Text;
            public Element Element;
            public Action Tap;
            public Action<string> Type;
        }

        /// <summary>Listens for Forms' page dialogs as the Android platform does.</summary>
        public static void Init()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Dialogs, Page.AlertSignalName, (_, a) => AddDialog(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Dialogs, Page.ActionSheetSignalName, (_, a) => AddDialog(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(Dialogs, Page.PromptSignalName, (_, a) => AddDialog(a));
        }

        /// <summary>A new start of the app's process: no dialog of the app run before stays open.</summary>
        public static void CloseDialogs()
        {
            lock (Dialogs) Dialogs.Clear();
        }

        private static void AddDialog(object dialog)
        {
            lock (Dialogs) Dialogs.Add(dialog);
            if (!Busy) Out.Line(Describe(dialog));
        }

        private static object TopDialog
        {
            get { lock (Dialogs) return Dialogs.LastOrDefault(); }
        }

        /// <summary>The pages on screen, outermost first: the main page (or top modal) down to the page shown, then
        /// the popups. A flyout page shows its flyout and detail.</summary>
        private static List<Page> ShownPages()
        {
            var pages = new List<Page>();
            var app = Application.Current;
            var page = app?.MainPage;
            if (page != null)
            {
                page = page.Navigation.ModalStack.LastOrDefault() ?? page;
            }

            while (page != null)
            {
                pages.Add(page);
                switch (page)
                {
                    case FlyoutPage flyout:
                        if (flyout.Flyout != null) pages.Add(flyout.Flyout);
                        page = flyout.Detail;
                        break;
                    case IPageContainer<Page> container:
                        page = container.CurrentPage;
                        break;
                    default:
                        page = null;
                        break;
                }
            }

            pages.AddRange(PopupNavigation.Instance.PopupStack);
            return pages;
        }

        /// <summary>The page the user looks at: the top popup, an open flyout, else the innermost page.</summary>
        private static Page TopPage()
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null) return popup;
            var pages = ShownPages();
            var flyout = pages.OfType<FlyoutPage>().LastOrDefault();
            return flyout != null && flyout.IsPresented ? flyout.Flyout : pages.LastOrDefault(p => p != flyout?.Flyout);
        }

        /// <summary>Run on the main thread after each piece of work: pages that left the screen get Disappearing, pages
        /// that came get the platform's IsPlatformEnabled (so their dialogs are shown) and Appearing.</summary>
        public static void Refresh()
        {
            var now = ShownPages();
            foreach (var page in Enumerable.Reverse(_shown).Where(p => !now.Contains(p)))
            {
                page.SendDisappearing();
            }

            var before = _shown;
            _shown = now;
            foreach (var page in now.Where(p => !before.Contains(p)))
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }

            foreach (var page in now) Hook(page);
        }

        /// <summary>Listens to the focus requests of the pickers under element, hidden ones too: a focused picker
        /// opens its dialog, an unfocused one closes it.</summary>
        private static void Hook(Element element)
        {
            if (element is Picker || element is DatePicker || element is TimePicker)
            {
                var picker = (VisualElement)element;
                if (Hooked.TryGetValue(picker, out _)) return;
                Hooked.Add(picker, null);
                picker.FocusChangeRequested += (_, request) =>
                {
                    if (request.Focus) OpenPicker(picker);
                    else if (_picker == picker) ClosePicker();
                    request.Result = true;
                };
                return;
            }

            foreach (var child in ((IElementController)element).LogicalChildren) Hook(child);
        }

        private static void OpenPicker(VisualElement picker)
        {
            if (_picker == picker || !picker.IsEnabled) return;
            _picker = picker;
            ((IElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            if (!Busy) Out.Line(DescribePicker());
        }

        private static void ClosePicker()
        {
            var picker = _picker;
            _picker = null;
            ((IElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>The numbered lines of the page on top.</summary>
        private static List<Item> Read(out Page page)
        {
            page = TopPage();
            var items = new List<Item>();
            if (page == null) return items;
            foreach (var tool in page.ToolbarItems)
            {
                items.Add(new Item { Text = "toolbar \"" + (tool.Text ?? tool.IconImageSource?.ToString()) + "\"", Element = tool, Tap = () => ((IMenuItemController)tool).Activate() });
            }

            Walk(page is ContentPage content ? content.Content : (Element)page, items, null);
            return items;
        }

        private static void Walk(Element element, List<Item> items, Action parentTap)
        {
            if (element == null || element is VisualElement { IsVisible: false }) return;
            var tap = TapOf(element) ?? parentTap;
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(text)) items.Add(new Item { Text = "label \"" + text + "\"" + (tap != null && tap != parentTap ? " (tap)" : ""), Element = label, Tap = tap });
                    foreach (var span in label.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? Enumerable.Empty<Span>())
                    {
                        items.Add(new Item { Text = "link \"" + span.Text + "\"", Element = label, Tap = () => span.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label) });
                    }
                    return;
                case Entry entry:
                    items.Add(new Item
                    {
                        Text = "entry " + (string.IsNullOrEmpty(entry.Placeholder) ? "" : "\"" + entry.Placeholder + "\" ") + "= \"" + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + "\"" + (entry.IsEnabled ? "" : " (disabled)"),
                        Element = entry, Tap = tap, Type = value => TypeInto(entry, value)
                    });
                    return;
                case Editor editor:
                    items.Add(new Item { Text = "editor \"" + editor.Placeholder + "\" = \"" + editor.Text + "\"", Element = editor, Tap = tap, Type = value => TypeInto(editor, value) });
                    return;
                case Button { InputTransparent: true } frame:
                    // A button drawn as a frame that takes no touch.
                    if (!string.IsNullOrEmpty(frame.Text)) items.Add(new Item { Text = "label \"" + frame.Text + "\"", Element = frame, Tap = tap });
                    return;
                case Button button:
                    items.Add(new Item { Text = "button \"" + button.Text + "\"" + (button.IsEnabled ? "" : " (disabled)"), Element = button, Tap = button.IsEnabled ? () => { button.SendPressed(); button.SendReleased(); button.SendClicked(); } : tap });
                    return;
                case ImageButton imageButton:
                    // The tap sends Pressed, Released and Clicked even when IsEnabled is false,
                    // unlike Android, where a disabled ImageButton takes no touch.
                    items.Add(new Item { Text = "image button " + imageButton.Source, Element = imageButton, Tap = () => { imageButton.SendPressed(); imageButton.SendReleased(); imageButton.SendClicked(); } });
                    return;
                case Switch toggle:
                    // The tap flips IsToggled even when the switch is disabled, unlike Android,
                    // where a disabled Switch ignores touches.
                    items.Add(new Item { Text = "switch " + (toggle.IsToggled ? "on" : "off"), Element = toggle, Tap = () => toggle.IsToggled = !toggle.IsToggled });
                    return;
                case CheckBox check:
                    // The tap flips IsChecked even when the checkbox is disabled, unlike Android,
                    // where a disabled CheckBox ignores touches.
                    items.Add(new Item { Text = "checkbox " + (check.IsChecked ? "checked" : "unchecked"), Element = check, Tap = () => check.IsChecked = !check.IsChecked });
                    return;
                case Picker picker:
                    Hook(picker);
                    items.Add(new Item { Text = "picker \"" + picker.Title + "\" = \"" + (picker.SelectedIndex < 0 || picker.SelectedIndex >= picker.Items.Count ? "" : picker.Items[picker.SelectedIndex]) + "\"" + (picker.IsEnabled ? "" : " (disabled)"), Element = picker, Tap = () => OpenPicker(picker) });
                    return;
                case DatePicker datePicker:
                    Hook(datePicker);
                    items.Add(new Item { Text = "date picker = \"" + datePicker.Date.ToString(datePicker.Format) + "\"" + (datePicker.IsEnabled ? "" : " (disabled)"), Element = datePicker, Tap = () => OpenPicker(datePicker) });
                    return;
                case TimePicker timePicker:
                    Hook(timePicker);
                    items.Add(new Item { Text = "time picker = \"" + DateTime.Today.Add(timePicker.Time).ToString(timePicker.Format) + "\"" + (timePicker.IsEnabled ? "" : " (disabled)"), Element = timePicker, Tap = () => OpenPicker(timePicker) });
                    return;
                case RadCalendar calendar:
                    items.Add(new Item { Text = DescribeCalendar(calendar), Element = calendar });
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning) items.Add(new Item { Text = "spinner (running)", Element = indicator });
                    return;
                case ListView list:
                    ReadList(list, items);
                    return;
                case TableView table:
                    ReadTable(table, items);
                    return;
                case RadioButton radio:
                    items.Add(new Item { Text = "radio \"" + radio.ContentAsString() + "\" " + (radio.IsChecked ? "checked" : "unchecked"), Element = radio, Tap = radio.IsEnabled ? () => radio.IsChecked = true : (Action)null });
                    return;
                case SwipeView swipe:
                    // Its content, then the actions a swipe shows beside it, each taken by a tap.
                    Walk(swipe.Content, items, tap);
                    foreach (var action in new[] { swipe.LeftItems, swipe.RightItems, swipe.TopItems, swipe.BottomItems }.SelectMany(s => s ?? Enumerable.Empty<ISwipeItem>()).OfType<SwipeItem>().Where(a => a.IsVisible))
                    {
                        items.Add(new Item { Text = "swipe \"" + action.Text + "\"", Element = action, Tap = action.OnInvoked });
                    }

                    return;
                case CarouselView carousel:
                    if (carousel.CurrentItem != null) Walk(ItemView(carousel, carousel.CurrentItem), items, tap);
                    return;
                case ItemsView itemsView:
                    ReadItems(itemsView, items);
                    return;
            }

            if (tap != null && tap != parentTap)
            {
                var inner = new List<Item>();
                foreach (var child in ((IElementController)element).LogicalChildren) Walk(child, inner, tap);
                // A tappable area shows its texts, else its name (x:Name) or kind.
                var name = element.StyleId ?? element.GetType().Name;
                if (inner.All(i => i.Type == null && i.Tap == tap))
                {
                    var texts = string.Join(" ", inner.Where(i => i.Text.Contains('"')).Select(i => i.Text.Split('"')[1]));
                    items.Add(new Item { Text = "tap " + (texts.Length > 0 ? "\"" + texts + "\"" : "(" + name + ")"), Element = element, Tap = tap });
                    return;
                }

                items.Add(new Item { Text = "tap (" + name + ")", Element = element, Tap = tap });
                items.AddRange(inner);
                return;
            }

            foreach (var child in ((IElementController)element).LogicalChildren) Walk(child, items, tap);
        }

        private static Action TapOf(Element element)
        {
            var recognizer = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(r => r.NumberOfTapsRequired == 1);
            return recognizer == null || !((View)element).IsEnabled ? null : () => recognizer.SendTapped((View)element);
        }

        private static void ReadList(ListView list, List<Item> items)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                // Each group's header, then its rows; a tap on a row taps that row of its group.
                var number = 0;
                for (var g = 0; g < cells.Count; g++)
                {
                    var group = cells.GetGroup(g);
                    var groupIndex = g;
                    ReadCell(group.HeaderContent, "group " + (g + 1), null, list, items);
                    for (var i = 0; i < group.Count; i++)
                    {
                        var cell = group[i];
                        var inGroup = i;
                        ReadCell(cell, "row " + ++number, () => list.NotifyRowTapped(groupIndex, inGroup, cell), list, items);
                    }
                }

                return;
            }

            var index = 0;
            foreach (var item in list.ItemsSource ?? Array.Empty<object>())
            {
                var row = index++;
                var cell = cells[row];
                ReadCell(cell, "row " + (row + 1), () => list.NotifyRowTapped(row, cell), list, items);
            }
        }

        /// <summary>A TableView's sections: each title, then its cells; a tap on a cell selects it, as a touch does.</summary>
        private static void ReadTable(TableView table, List<Item> items)
        {
            var model = ((ITableViewController)table).Model;
            for (var s = 0; s < model.GetSectionCount(); s++)
            {
                items.Add(new Item { Text = "section" + (string.IsNullOrEmpty(model.GetSectionTitle(s)) ? "" : " \"" + model.GetSectionTitle(s) + "\""), Element = table });
                for (var r = 0; r < model.GetRowCount(s); r++)
                {
                    var (section, row) = (s, r);
                    ReadCell(model.GetCell(s, r), "cell", () => model.RowSelected(section, row), table, items);
                }
            }
        }

        /// <summary>One cell of a list or table: its line and what a tap does, then the lines of its view.</summary>
        private static void ReadCell(Cell cell, string name, Action tap, Element owner, List<Item> items)
        {
            switch (cell)
            {
                case TextCell textCell:
                    items.Add(new Item { Text = name + " \"" + textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " / " + textCell.Detail) + "\"", Element = owner, Tap = tap });
                    break;
                case SwitchCell switchCell:
                    items.Add(new Item { Text = name + " \"" + switchCell.Text + "\" switch " + (switchCell.On ? "on" : "off"), Element = owner, Tap = () => switchCell.On = !switchCell.On });
                    break;
                case ViewCell viewCell:
                    items.Add(new Item { Text = name, Element = owner, Tap = tap });
                    Walk(viewCell.View, items, null);
                    break;
            }
        }

        // The views a CollectionView shows for its items, kept so that taps reach the views the page was read from.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, View> ItemViews = new System.Runtime.CompilerServices.ConditionalWeakTable<object, View>();

        /// <summary>
        /// A view is made for every item read, not just the items scrolled into sight as Android's
        /// RecyclerView-based renderers do, so item templates are built and bound for the whole
        /// source.
        /// </summary>
        private static View ItemView(ItemsView view, object item, DataTemplate itemTemplate = null)
        {
            if (ItemViews.TryGetValue(item, out var made) && made.Parent == view) return made;
            var template = (itemTemplate ?? view.ItemTemplate) is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : itemTemplate ?? view.ItemTemplate;
            made = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
            made.BindingContext = item;
            made.Parent = view;
            ItemViews.AddOrUpdate(item, made);
            return made;
        }

        private static void ReadItems(ItemsView view, List<Item> items)
        {
            var index = 0;
            var grouped = view as GroupableItemsView;
            if (grouped != null && grouped.IsGrouped)
            {
                // Each group's header, then its items: the items are what a tap selects.
                var number = 0;
                foreach (var group in view.ItemsSource as IEnumerable ?? Array.Empty<object>())
                {
                    items.Add(new Item { Text = "group " + ++number, Element = view });
                    if (grouped.GroupHeaderTemplate != null) Walk(ItemView(view, group, grouped.GroupHeaderTemplate), items, null);
                    ReadItems(view, group as IEnumerable ?? Array.Empty<object>(), ref index, items);
                }

                return;
            }

            ReadItems(view, view.ItemsSource as IEnumerable ?? Array.Empty<object>(), ref index, items);
        }

        private static void ReadItems(ItemsView view, IEnumerable source, ref int index, List<Item> items)
        {
            var selectable = view as SelectableItemsView;
            foreach (var item in source)
            {
                var row = ++index;
                // The tap always sets SelectedItem, even in SelectionMode.Multiple, where a touch
                // in Forms on Android adds the item to or removes it from SelectedItems instead.
                Action select = selectable == null || selectable.SelectionMode == SelectionMode.None ? null : () => selectable.SelectedItem = item;
                var inner = new List<Item>();
                Walk(ItemView(view, item), inner, select);
                items.Add(new Item { Text = "item " + row + (select != null && Equals(selectable.SelectedItem, item) ? " (selected)" : ""), Element = view, Tap = select });
                items.AddRange(inner);
            }
        }

        /// <summary>What the keyboard does: focus the field, replace its text (cut to MaxLength), leave it.</summary>
        private static void TypeInto(InputView input, string value)
        {
            ((IElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            // The whole value replaces the text in one assignment, so TextChanged fires once,
            // unlike Android's keyboard, which edits the text a character at a time and raises
            // TextChanged for each change.
            input.Text = input.MaxLength >= 0 && value.Length > input.MaxLength ? value.Substring(0, input.MaxLength) : value;
            ((IElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>The page on top as text: its title, then its numbered elements, then any open dialog.</summary>
        public static string Show()
        {
            var items = Read(out var page);
            var text = new StringBuilder();
            var pages = ShownPages();
            var nav = pages.OfType<NavigationPage>().LastOrDefault();
            text.AppendLine("== " + (page == null ? "(no page)" : page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\""))
                            + (page is Rg.Plugins.Popup.Pages.PopupPage ? " (popup)" : "")
                            + (MenuButton() != null ? " (menu button)" : "")
                            + (nav != null && nav.Navigation.NavigationStack.Count > 1 ? " (back: " + nav.Navigation.NavigationStack.Count + " pages)" : ""));
            for (var i = 0; i < items.Count; i++)
            {
                text.AppendLine("[" + (i + 1) + "] " + items[i].Text);
            }

            if (Acr.UserDialogs.UserDialogs.IsLoading) text.AppendLine("(loading: " + Acr.UserDialogs.UserDialogs.LoadingTitle + ")");
            if (_picker != null) text.AppendLine(DescribePicker());
            var dialog = TopDialog;
            if (dialog != null) text.AppendLine(Describe(dialog));
            return text.ToString().TrimEnd();
        }

        /// <summary>The flyout page whose menu button the navigation bar shows: its detail is a navigation page at its
        /// root page with the bar shown, the menu closed and no popup over it.</summary>
        private static FlyoutPage MenuButton()
        {
            var flyout = ShownPages().OfType<FlyoutPage>().LastOrDefault();
            return flyout != null && !flyout.IsPresented && flyout.ShouldShowToolbarButton() && PopupNavigation.Instance.PopupStack.Count == 0
                   && flyout.Detail is NavigationPage nav && nav.Navigation.NavigationStack.Count == 1 && NavigationPage.GetHasNavigationBar(nav.CurrentPage)
                ? flyout
                : null;
        }

        private static string DescribePicker()
        {
            switch (_picker)
            {
                case Picker picker:
                    return "[picker]" + (string.IsNullOrEmpty(picker.Title) ? " " : " " + picker.Title + ": ") + Buttons(picker.Items.ToArray()) + "  -> pick <item or its number>, back closes";
                case DatePicker date:
                    return "[date picker] " + date.Date.ToString("yyyy-MM-dd") + " (" + date.MinimumDate.ToString("yyyy-MM-dd") + " to " + date.MaximumDate.ToString("yyyy-MM-dd") + ")  -> pick yyyy-mm-dd, back closes";
                case TimePicker time:
                    return "[time picker] " + time.Time.ToString(@"hh\:mm") + "  -> pick hh:mm (24-hour), back closes";
            }

            return string.Empty;
        }

        /// <summary>The calendar as the month (or day) it shows, its selected days and the days holding appointments.</summary>
        private static string DescribeCalendar(RadCalendar calendar)
        {
            var shown = calendar.DisplayDate;
            var days = (calendar.AppointmentsSource ?? Enumerable.Empty<IAppointment>())
                .SelectMany(a => Enumerable.Range(0, Math.Max(0, (a.EndDate.Date - a.StartDate.Date).Days) + 1).Select(d => a.StartDate.Date.AddDays(d)))
                .Where(d => d.Year == shown.Year && d.Month == shown.Month).Select(d => d.Day).Distinct().OrderBy(d => d);
            return "calendar " + shown.ToString("MMMM yyyy", CultureInfo.InvariantCulture) + " (" + calendar.ViewMode.ToString().ToLowerInvariant() + " view)"
                   + (calendar.SelectedRange == null ? "" : " selected " + calendar.SelectedRange.From.ToString("yyyy-MM-dd") + (calendar.SelectedRange.To.Date == calendar.SelectedRange.From.Date ? "" : " to " + calendar.SelectedRange.To.ToString("yyyy-MM-dd")))
                   + (days.Any() ? "; events on " + string.Join(" ", days) : "") + "  -> pick N yyyy-mm-dd";
        }

        private static string Describe(object dialog)
        {
            switch (dialog)
            {
                case AlertArguments alert:
                    return "[alert] " + alert.Title + ": " + alert.Message + "  -> answer " + Buttons(alert.Accept, alert.Cancel);
                case ActionSheetArguments sheet:
                    return "[action sheet] " + sheet.Title + "  -> answer " + Buttons(sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).ToArray());
                case PromptArguments prompt:
                    return "[prompt] " + prompt.Title + ": " + prompt.Message + " (\"" + prompt.Placeholder + "\")  -> answer 1 <text> = " + prompt.Accept + ", answer 2 = " + prompt.Cancel;
            }

            return string.Empty;
        }

        private static string Buttons(params string[] buttons) =>
            string.Join("  ", buttons.Where(b => b != null).Select((b, i) => (i + 1) + "=\"" + b + "\""));

        /// <summary>Runs one typed command on the main thread; returns what to print.</summary>
        public static string Command(string verb, string rest)
        {
            var number = rest.Split(' ', 2)[0];
            var argument = rest.Length > number.Length ? rest.Substring(number.Length + 1) : string.Empty;
            if (verb == "answer") return Answer(number, argument);
            if (TopDialog != null && verb != "show") return "a dialog is open: answer it first\n" + Describe(TopDialog);
            if (verb == "back" && _picker != null)
            {
                ClosePicker();
                return null;
            }

            if (verb == "back") return Back();
            if (verb == "show") return Show();
            if (verb == "pick" && _picker != null) return Pick(rest);
            if (_picker != null) return "a picker is open: pick from it or go back\n" + DescribePicker();
            if (verb == "menu")
            {
                var flyout = MenuButton();
                if (flyout == null) return "no menu button on this screen";
                flyout.IsPresented = true;
                return null;
            }

            var items = Read(out _);
            if (!int.TryParse(number, out var n) || n < 1 || n > items.Count) return "no element " + number + " (see show)";
            var item = items[n - 1];
            switch (verb)
            {
                case "tap" when item.Tap != null:
                    item.Tap();
                    return null;
                case "type" when item.Type != null:
                    item.Type(argument);
                    return null;
                case "enter" when item.Element is Entry entry:
                    entry.SendCompleted();
                    return null;
                case "pick" when item.Element is RadCalendar calendar:
                    // A tap on the day's cell.
                    if (!DateTime.TryParseExact(argument, "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)) return "pick " + n + " yyyy-mm-dd";
                    if (day.Date < calendar.MinDate.Date || day.Date > calendar.MaxDate.Date) return day.ToString("yyyy-MM-dd") + " is outside the calendar's dates";
                    calendar.SelectedDate = day.Date;
                    return null;
                case "pick" when item.Tap != null:
                    // A tap opens the picker's dialog (also a dropdown's hidden picker); a value chooses in it.
                    item.Tap();
                    return argument.Length == 0 || _picker == null ? null : Pick(argument);
            }

            return "element " + n + " does not take " + verb;
        }

        /// <summary>Chooses in the open picker's dialog, as its OK button does: the item (by its text, else its number),
        /// date or time is set, then the dialog closes and the picker loses focus.</summary>
        private static string Pick(string value)
        {
            var controller = (IElementController)_picker;
            switch (_picker)
            {
                case Picker picker:
                    var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase)));
                    if (index < 0 && int.TryParse(value, out var number) && number >= 1 && number <= picker.Items.Count) index = number - 1;
                    if (index < 0) return "no item \"" + value + "\"\n" + DescribePicker();
                    controller.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                    break;
                case DatePicker datePicker:
                    if (!DateTime.TryParseExact(value, "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)) return "pick yyyy-mm-dd\n" + DescribePicker();
                    if (date.Date < datePicker.MinimumDate.Date || date.Date > datePicker.MaximumDate.Date) return date.ToString("yyyy-MM-dd") + " is outside the picker's dates\n" + DescribePicker();
                    controller.SetValueFromRenderer(DatePicker.DateProperty, date.Date);
                    break;
                case TimePicker _:
                    if (!DateTime.TryParseExact(value, "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)) return "pick hh:mm\n" + DescribePicker();
                    controller.SetValueFromRenderer(TimePicker.TimeProperty, time.TimeOfDay);
                    break;
            }

            ClosePicker();
            return null;
        }

        private static string Back()
        {
            if (Rg.Plugins.Popup.Popup.SendBackPressed(null)) return null;
            var app = Application.Current;
            var top = app?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app?.MainPage;
            return top != null && top.SendBackButtonPressed() ? null : "(back not taken by the app: the phone would leave it)";
        }

        private static string Answer(string button, string text)
        {
            var dialog = TopDialog;
            if (dialog == null) return "no dialog is open";
            int.TryParse(button, out var n);
            switch (dialog)
            {
                case AlertArguments alert:
                    var choices = new[] { alert.Accept, alert.Cancel }.Where(b => b != null).ToList();
                    var chosen = n >= 1 && n <= choices.Count ? choices[n - 1] : choices.FirstOrDefault(c => string.Equals(c, (button + " " + text).Trim(), StringComparison.OrdinalIgnoreCase));
                    if (chosen == null) return "answer with " + Buttons(choices.ToArray());
                    Close(dialog);
                    alert.SetResult(chosen == alert.Accept);
                    return null;
                case ActionSheetArguments sheet:
                    var options = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).ToList();
                    var option = n >= 1 && n <= options.Count ? options[n - 1] : options.FirstOrDefault(c => string.Equals(c, (button + " " + text).Trim(), StringComparison.OrdinalIgnoreCase));
                    if (option == null) return "answer with " + Buttons(options.ToArray());
                    Close(dialog);
                    sheet.SetResult(option);
                    return null;
                case PromptArguments prompt:
                    if (n != 1 && n != 2) return "answer 1 <text> or answer 2";
                    Close(dialog);
                    prompt.SetResult(n == 1 ? text : null);
                    return null;
            }

            return null;
        }

        private static void Close(object dialog)
        {
            lock (Dialogs) Dialogs.Remove(dialog);
        }
    }
}
