// Stand-in for the phone platform's renderer: a text host. After every command it runs the app's
// main-thread work until the app is idle, sends Appearing/Disappearing as the shown pages change,
// and prints the visible page with its elements numbered so commands can name them.
using System;
using System.Collections;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.Linq;
using System.Text;
using DaltaFen.Code.Services;
using ModernHttpClient;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    public class ConsoleHost
    {
        public class ScreenElement
        {
            public int Number { get; set; }
            public string Text { get; set; }
            public Element View { get; set; }
            public Action Tap { get; set; }
        }

        static readonly BindablePropertyKey IsFocusedKey = VisualElement.IsFocusedPropertyKey;

        readonly List<ScreenElement> elements = new List<ScreenElement>();
        readonly List<string> messages = new List<string>();
        readonly HashSet<NavigationPage> animatedPages = new HashSet<NavigationPage>();
        List<Page> shownPages = new List<Page>();

        ConsoleHost(MainThread mainThread)
        {
            MainThread = mainThread;
            mainThread.OnError = e => messages.Add("CRASH: " + e.GetType().Name + ": " + e.Message);
        }

        public MainThread MainThread { get; }

        public Application App { get; private set; }

        public AlertArguments PendingAlert { get; private set; }

        public ActionSheetArguments PendingActionSheet { get; private set; }

        public List<string> OpenedUris { get; } = new List<string>();

        public IReadOnlyList<ScreenElement> Elements => elements;

        public string Screen { get; private set; }

        /// <summary>Milliseconds without work before the app counts as idle.</summary>
        public int QuietMilliseconds { get; set; } = 30;

        /// <summary>Sets up the platform on the calling thread, which becomes the main thread.</summary>
        public static ConsoleHost Initialize()
        {
            var mainThread = new MainThread();
            mainThread.Attach();
            var host = new ConsoleHost(mainThread);
            Device.PlatformServices = new ConsolePlatformServices(mainThread, host.OpenUri);
            // The idiom is always phone here, where a real platform sets it from the device it
            // runs on.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, ConsoleSystemResources>();
            DependencyService.Register<IHelperService, HelperService>();
            MessagingCenter.Subscribe<Page, AlertArguments>(host, Page.AlertSignalName, (page, args) => host.PendingAlert = args);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(host, Page.ActionSheetSignalName, (page, args) => host.PendingActionSheet = args);
            return host;
        }

        /// <summary>Ends this host's subscriptions, so another host can take over.</summary>
        public void Shutdown()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        public string Start(Func<Application> createApp)
        {
            try
            {
                App = createApp();
            }
            catch (Exception e)
            {
                messages.Add("CRASH: " + e.GetType().Name + ": " + e.Message);
            }
            return Settle();
        }

        void OpenUri(Uri uri)
        {
            OpenedUris.Add(uri.ToString());
            messages.Add("OPEN " + uri);
        }

        /// <summary>Runs one command and returns the screen after it, or null for quit.</summary>
        public string Execute(string command)
        {
            var parts = (command ?? "").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return Settle();
            var verb = parts[0].ToLowerInvariant();
            try
            {
                switch (verb)
                {
                    case "quit":
                        return null;
                    case "show":
                        break;
                    case "menu":
                        OpenMenu();
                        break;
                    case "back":
                        Back();
                        break;
                    case "answer":
                        Answer(command.Trim().Substring(parts[0].Length).Trim());
                        break;
                    case "tap":
                        Find(parts).Tap?.Invoke();
                        break;
                    case "type":
                        Type(Find(parts).View as InputView, parts.Length > 2 ? parts[2] : "");
                        break;
                    case "pick":
                        var picker = (Picker)Find(parts).View;
                        AsRenderer(picker, () => picker.SelectedIndex = int.Parse(parts[2], CultureInfo.InvariantCulture));
                        break;
                    case "date":
                        var datePicker = (DatePicker)Find(parts).View;
                        AsRenderer(datePicker, () => datePicker.Date = DateTime.ParseExact(parts[2], "yyyy-MM-dd", CultureInfo.InvariantCulture));
                        break;
                    case "time":
                        var timePicker = (TimePicker)Find(parts).View;
                        AsRenderer(timePicker, () => timePicker.Time = TimeSpan.ParseExact(parts[2], @"hh\:mm", CultureInfo.InvariantCulture));
                        break;
                    case "toggle":
                        var toggled = Find(parts).View;
                        if (toggled is Switch s)
                            s.IsToggled = !s.IsToggled;
                        else if (toggled is CheckBox c)
                            c.IsChecked = !c.IsChecked;
                        break;
                    default:
                        messages.Add("Unknown command: " + command);
                        break;
                }
            }
            catch (Exception e)
            {
                messages.Add("Cannot do that: " + e.Message);
            }
            return Settle();
        }

        ScreenElement Find(string[] parts)
        {
            if (parts.Length < 2 || !int.TryParse(parts[1], out var number))
                throw new ArgumentException("name an element by its number");
            return elements.FirstOrDefault(e => e.Number == number) ?? throw new ArgumentException("no element " + number);
        }

        /// <summary>
        /// Setting IsFocused true and then false through the renderer path raises Focused and
        /// Unfocused around the change, as a phone does when the user edits a control. No keyboard
        /// or choice dialog ever opens here, and focus never lasts between commands.
        /// </summary>
        static void AsRenderer(VisualElement view, Action set)
        {
            var controller = (IVisualElementController)view;
            controller.SetValueFromRenderer(IsFocusedKey, true);
            set();
            controller.SetValueFromRenderer(IsFocusedKey, false);
        }

        static void Type(InputView input, string text)
        {
            if (input == null)
                throw new ArgumentException("that is not a text field");
            AsRenderer(input, () => input.Text = text);
        }

        void Answer(string answer)
        {
            if (PendingAlert != null)
            {
                var alert = PendingAlert;
                PendingAlert = null;
                // Unlike a phone, where only the shown buttons can be pressed, typing yes accepts
                // even when the accept button reads otherwise. Every other answer gives false, and
                // so does an alert with no accept button.
                var yes = answer.Equals("yes", StringComparison.OrdinalIgnoreCase)
                          || (alert.Accept != null && answer.Equals(alert.Accept, StringComparison.OrdinalIgnoreCase));
                alert.SetResult(yes && alert.Accept != null);
            }
            else if (PendingActionSheet != null)
            {
                var sheet = PendingActionSheet;
                PendingActionSheet = null;
                var button = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel })
                    .FirstOrDefault(b => b != null && b.Equals(answer, StringComparison.OrdinalIgnoreCase));
                // An answer that names no button counts as Cancel, which is null when the sheet
                // has none, where a phone lets the user press only the buttons it shows.
                sheet.SetResult(button ?? sheet.Cancel);
            }
            else
            {
                messages.Add("Nothing to answer.");
            }
        }

        Page TopModal => App?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? App?.MainPage;

        void OpenMenu()
        {
            var menuPage = ShownPages().OfType<MasterDetailPage>().LastOrDefault()
                           ?? throw new InvalidOperationException("this page has no side menu");
            menuPage.IsPresented = true;
        }

        void Back()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return;
            }
            var top = TopModal;
            if (top.SendBackButtonPressed())
                return;
            if (top != App.MainPage)
                App.MainPage.Navigation.PopModalAsync();
            else
                messages.Add("Back leaves the app; nothing done.");
        }

        /// <summary>The pages a phone would show now, outermost first, without popups.</summary>
        List<Page> ShownPages()
        {
            var pages = new List<Page>();
            void Add(Page page)
            {
                if (page == null)
                    return;
                pages.Add(page);
                switch (page)
                {
                    case NavigationPage navigationPage:
                        AnimatePops(navigationPage);
                        Add(navigationPage.CurrentPage);
                        break;
                    case MasterDetailPage masterDetail:
                        Add(masterDetail.Master);
                        Add(masterDetail.Detail);
                        break;
                    case TabbedPage tabbed:
                        Add(tabbed.CurrentPage);
                        break;
                }
            }
            Add(TopModal);
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
                pages.Add(popups[popups.Count - 1]);
            return pages;
        }

        /// <summary>
        /// A phone's renderer animates a pop, so the page leaves the stack only after the code that
        /// asked for it has gone on; here the pop completes on the next turn of the main thread.
        /// </summary>
        void AnimatePops(NavigationPage navigationPage)
        {
            if (!animatedPages.Add(navigationPage))
                return;
            ((INavigationPageController)navigationPage).PopRequested += (sender, args) =>
            {
                var animation = new System.Threading.Tasks.TaskCompletionSource<bool>();
                args.Task = animation.Task;
                MainThread.Enqueue(() => animation.SetResult(true));
            };
        }

        /// <summary>Sends Disappearing and Appearing for the pages that stopped or started showing.</summary>
        bool UpdateAppearing()
        {
            var now = ShownPages();
            var gone = shownPages.Where(p => !now.Contains(p)).Reverse().ToList();
            var come = now.Where(p => !shownPages.Contains(p)).ToList();
            shownPages = now;
            // A renderer now exists for each shown page, so alerts it queued are delivered.
            foreach (var page in come)
                page.IsPlatformEnabled = true;
            foreach (var page in gone)
                page.SendDisappearing();
            foreach (var page in come)
                page.SendAppearing();
            return gone.Count + come.Count > 0;
        }

        /// <summary>
        /// Main-thread work runs only inside a command, so a timer tick or reply that lands after
        /// the app went idle waits for the next command, where a phone's UI thread runs it at once.
        /// Idle means QuietMilliseconds with no work and no open HTTP request, or 2000 ms while
        /// async void operations are unfinished and no alert or sheet waits. Twenty seconds caps
        /// the wait however busy the app is.
        /// </summary>
        void RunUntilIdle()
        {
            var total = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            while (total.ElapsedMilliseconds < 20000)
            {
                if (MainThread.RunPending())
                {
                    quiet.Restart();
                    continue;
                }
                var waitingForUser = PendingAlert != null || PendingActionSheet != null;
                if (NativeMessageHandler.RequestsInFlight > 0)
                    quiet.Restart();
                else if (quiet.ElapsedMilliseconds >= (MainThread.PendingOperations > 0 && !waitingForUser ? 2000 : QuietMilliseconds))
                    return;
                MainThread.WaitForWork(5);
            }
        }

        string Settle()
        {
            // Appearing and Disappearing are sent only after the app goes idle, by comparing the
            // pages shown before and after, so a page shown and removed within one command gets
            // neither, unlike on a phone. Up to 20 rounds let pages opened by appearing handlers
            // get their own events.
            for (var i = 0; i < 20; i++)
            {
                RunUntilIdle();
                if (App == null || !UpdateAppearing())
                    break;
            }
            Screen = Render();
            return Screen;
        }

        string Render()
        {
            elements.Clear();
            var text = new StringBuilder();
            foreach (var message in messages)
                text.AppendLine(message);
            messages.Clear();
            if (App?.MainPage == null)
                return text.ToString();

            var pages = ShownPages();
            var popup = pages.LastOrDefault() as PopupPage;
            var page = pages.Where(p => !(p is PopupPage)).LastOrDefault(p => !(p is MultiPage<Page>) && !(p is NavigationPage) && !(p is MasterDetailPage));
            var menu = pages.OfType<MasterDetailPage>().LastOrDefault();
            if (menu != null && menu.IsPresented)
                page = menu.Master;
            if (page != null)
            {
                text.AppendLine("== " + (page.Title ?? "") + " ==");
                Walk(page, 0, text);
                foreach (var item in page.ToolbarItems)
                    Add(text, 0, "toolbar [" + (item.Text ?? item.IconImageSource?.ToString() ?? "") + "]", item,
                        () => ((IMenuItemController)item).Activate());
            }
            if (popup != null)
            {
                text.AppendLine("-- popup --");
                Walk(popup, 0, text);
            }
            if (PendingAlert != null)
                text.AppendLine("ALERT " + PendingAlert.Title + ": " + PendingAlert.Message + "  [" +
                                string.Join(" / ", new[] { PendingAlert.Accept, PendingAlert.Cancel }.Where(b => b != null)) + "]");
            if (PendingActionSheet != null)
                text.AppendLine("CHOOSE " + PendingActionSheet.Title + "  [" +
                                string.Join(" / ", PendingActionSheet.Buttons.Concat(new[] { PendingActionSheet.Destruction, PendingActionSheet.Cancel }).Where(b => b != null)) + "]");
            return text.ToString();
        }

        void Add(StringBuilder text, int depth, string description, Element view, Action tap)
        {
            var element = new ScreenElement { Number = elements.Count + 1, Text = description, View = view, Tap = tap };
            elements.Add(element);
            text.Append(new string(' ', depth * 2)).Append('[').Append(element.Number).Append("] ").AppendLine(description);
        }

        static Action TapOf(View view)
        {
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps.Count == 0)
                return null;
            // Every tap recognizer fires on one tap whatever its NumberOfTapsRequired, where a
            // phone fires each only for its own tap count.
            return () => taps.ForEach(t => t.SendTapped(view));
        }

        static string LabelText(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        static string FirstText(Element element) => element is Label label ? LabelText(label)
            : ((IElementController)element).LogicalChildren.Select(FirstText).FirstOrDefault(t => !string.IsNullOrWhiteSpace(t));

        void Walk(Element element, int depth, StringBuilder text, Action rowTap = null)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var view = element as View;
            var tap = view != null ? TapOf(view) : null;
            var mark = tap != null ? " (tap)" : "";
            switch (element)
            {
                case Label label:
                    var labelText = LabelText(label);
                    // A touch on a label inside a list row that does not handle it taps the row.
                    if (!string.IsNullOrWhiteSpace(labelText) || tap != null)
                        Add(text, depth, "label \"" + labelText + "\"" + mark, label, tap ?? rowTap);
                    return;
                case Entry entry:
                    Add(text, depth, "entry \"" + entry.Placeholder + "\": " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + mark, entry, tap);
                    return;
                case Editor editor:
                    Add(text, depth, "editor \"" + editor.Placeholder + "\": " + editor.Text, editor, tap);
                    return;
                case Button button:
                    Add(text, depth, "button [" + button.Text + "]" + (button.IsEnabled ? "" : " (disabled)"), button,
                        () => { if (button.IsEnabled) ((IButtonController)button).SendClicked(); });
                    return;
                case Switch toggle:
                    Add(text, depth, "switch " + (toggle.IsToggled ? "on" : "off"), toggle, tap);
                    return;
                case CheckBox check:
                    Add(text, depth, "checkbox " + (check.IsChecked ? "checked" : "unchecked"), check, tap);
                    return;
                case Picker picker:
                    Add(text, depth, "picker \"" + picker.Title + "\": " + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "") +
                                     " (" + string.Join(" | ", picker.Items.Select((item, i) => i + "=" + item)) + ")", picker, tap);
                    return;
                case DatePicker datePicker:
                    Add(text, depth, "date " + datePicker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                                     + (string.IsNullOrWhiteSpace(datePicker.Format) ? " (empty)" : ""), datePicker, tap);
                    return;
                case TimePicker timePicker:
                    Add(text, depth, "time " + timePicker.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture)
                                     + (string.IsNullOrWhiteSpace(timePicker.Format) ? " (empty)" : ""), timePicker, tap);
                    return;
                case ListView list:
                    WalkList(list, depth, text);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        text.Append(new string(' ', depth * 2)).AppendLine("(loading)");
                    return;
            }
            if (tap != null)
                Add(text, depth, "tap area \"" + FirstText(element) + "\"", element, tap);
            switch (element)
            {
                case ContentPage page:
                    Walk(page.Content, depth, text);
                    break;
                case ScrollView scroll:
                    Walk(scroll.Content, depth, text, rowTap);
                    break;
                case ContentView contentView:
                    Walk(contentView.Content, depth, text, rowTap);
                    break;
                case Layout<View> layout:
                    foreach (var child in layout.Children)
                        Walk(child, depth, text, rowTap);
                    break;
            }
        }

        void WalkList(ListView list, int depth, StringBuilder text)
        {
            if (list.ItemsSource == null)
                return;
            var index = 0;
            // Every row is built anew at each render, with a fresh cell bound to its item, where a
            // phone's list makes cells only for rows in view and reuses them.
            foreach (var item in list.ItemsSource.Cast<object>().ToList())
            {
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                var cell = template?.CreateContent() as Cell ?? new TextCell { Text = item?.ToString() };
                cell.Parent = list;
                cell.BindingContext = item;
                var row = index++;
                Action tapRow = () => list.NotifyRowTapped(row, cell);
                Add(text, depth, "row " + (row + 1), cell, tapRow);
                if (cell is ViewCell viewCell)
                    Walk(viewCell.View, depth + 1, text, tapRow);
                else if (cell is TextCell textCell)
                    text.Append(new string(' ', (depth + 1) * 2)).AppendLine(textCell.Text + " " + textCell.Detail);
            }
        }
    }
}
