// Stands in for Acr.UserDialogs, which no registry here serves.
// Alerts, confirms, action sheets and prompts are handed to Xamarin.Forms' own dialogs (DisplayAlert,
// DisplayActionSheet, DisplayPromptAsync) on the page shown on top, so whoever answers Forms' dialogs (the phone
// host) answers these, and the configs' actions run with that answer.
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogsImpl : IUserDialogs
    {
        private const string DefaultOkText = "Ok";

        private const string DefaultCancelText = "Cancel";

        private IProgressDialog _loading;

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Alert(new AlertConfig { Message = message, Title = title, OkText = okText ?? DefaultOkText });
        }

        public IDisposable Alert(AlertConfig config)
        {
            var handle = new DialogHandle();
            _ = ShowAlertAsync(config, handle);
            return handle;
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            return AlertAsync(new AlertConfig { Message = message, Title = title, OkText = okText ?? DefaultOkText });
        }

        public Task AlertAsync(AlertConfig config)
        {
            return ShowAlertAsync(config, new DialogHandle());
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            var handle = new DialogHandle();
            _ = ShowConfirmAsync(config, handle);
            return handle;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return ConfirmAsync(new ConfirmConfig
            {
                Message = message,
                Title = title,
                OkText = okText ?? DefaultOkText,
                CancelText = cancelText ?? DefaultCancelText
            });
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            return ShowConfirmAsync(config, new DialogHandle());
        }

        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            var handle = new DialogHandle();
            _ = ShowActionSheetAsync(config, handle);
            return handle;
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var text = await CurrentPage().DisplayPromptAsync(config.Title, null, config.OkText,
                config.IsCancellable ? config.CancelText : null, config.Placeholder, config.MaxLength ?? -1,
                config.InputType == InputType.Name ? Keyboard.Text : Keyboard.Default, config.Text ?? string.Empty);
            // Forms answers null for Cancel.
            return text == null ? new PromptResult(false, string.Empty) : new PromptResult(true, text);
        }

        public IDisposable Toast(string message)
        {
            return Toast(new ToastConfig(message));
        }

        public IDisposable Toast(ToastConfig config)
        {
            UserDialogs.ShowToast(config);
            Task.Delay(config.Duration).ContinueWith(_ => UserDialogs.EndToast(config));
            return new DialogHandle(() => UserDialogs.EndToast(config));
        }

        public IDisposable SuccessToast(string message)
        {
            return Toast(new ToastConfig(message) { BackgroundColor = System.Drawing.Color.Green });
        }

        public IDisposable ErrorToast(string message)
        {
            return Toast(new ToastConfig(message) { BackgroundColor = System.Drawing.Color.Red });
        }

        // onCancel and cancelText would give the indicator a cancel button; the app passes neither.
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null,
                                       bool show = true, MaskType? maskType = null)
        {
            var dialog = new ProgressDialog(title, maskType);
            if (show)
            {
                dialog.Show();
            }

            return dialog;
        }

        public IProgressDialog Loading(string message, MaskType? maskType)
        {
            return Loading(message, null, null, true, maskType);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            _loading?.Hide();
            _loading = Loading(title, null, null, true, maskType);
        }

        public void HideLoading()
        {
            _loading?.Hide();
            _loading = null;
        }

        private static async Task ShowAlertAsync(AlertConfig config, DialogHandle handle)
        {
            await CurrentPage().DisplayAlert(config.Title, config.Message, config.OkText ?? DefaultOkText);
            if (!handle.IsDisposed)
            {
                config.OnAction?.Invoke();
            }
        }

        private static async Task<bool> ShowConfirmAsync(ConfirmConfig config, DialogHandle handle)
        {
            var ok = await CurrentPage().DisplayAlert(config.Title, config.Message, config.OkText ?? DefaultOkText,
                                                      config.CancelText ?? DefaultCancelText);
            if (!handle.IsDisposed)
            {
                config.OnAction?.Invoke(ok);
            }

            return ok;
        }

        private static async Task ShowActionSheetAsync(ActionSheetConfig config, DialogHandle handle)
        {
            var buttons = config.Options.Select(o => o.Text).ToArray();
            // Forms' action sheet has one heading: the title and message both go in it.
            var heading = string.Join("\n", new[] { config.Title, config.Message }.Where(t => !string.IsNullOrEmpty(t)));
            var chosen = await CurrentPage().DisplayActionSheet(heading.Length > 0 ? heading : null, config.Cancel?.Text,
                                                                config.Destructive?.Text, buttons);
            if (handle.IsDisposed || chosen == null)
            {
                return;
            }

            // The tapped option is found by its text, so when two options, or an option and
            // Destructive or Cancel, share a text, the first Options entry wins; the library runs
            // the exact option tapped.
            var option = config.Options.FirstOrDefault(o => o.Text == chosen);
            if (option == null && config.Destructive?.Text == chosen)
            {
                option = config.Destructive;
            }

            if (option == null && config.Cancel?.Text == chosen)
            {
                option = config.Cancel;
            }

            option?.Action?.Invoke();
        }

        /// <summary>The page on top: the top popup, else the main page's shown page (modal, flyout detail,
        /// navigation or tab page).</summary>
        private static Page CurrentPage()
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                return popup;
            }

            var page = Application.Current?.MainPage;
            if (page == null)
            {
                // Without a MainPage, the task behind an alert, confirm, action sheet or prompt
                // faults here; the library draws these dialogs natively and needs no Forms page.
                throw new InvalidOperationException("There is no page to show the dialog on (Application.Current.MainPage is not set).");
            }

            var modal = page.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                page = modal;
            }

            while (true)
            {
                switch (page)
                {
                    case FlyoutPage flyout when flyout.Detail != null:
                        page = flyout.Detail;
                        break;
                    case MasterDetailPage masterDetail when masterDetail.Detail != null:
                        page = masterDetail.Detail;
                        break;
                    case IPageContainer<Page> container when container.CurrentPage != null && container.CurrentPage != page:
                        page = container.CurrentPage;
                        break;
                    default:
                        return page;
                }
            }
        }

        /// <summary>
        /// Disposing only sets IsDisposed and runs the optional callback, so an open Forms dialog
        /// stays on screen and only its config action is skipped; the library's returned
        /// IDisposable dismisses the dialog itself.
        /// </summary>
        private class DialogHandle : IDisposable
        {
            private readonly Action _onDispose;

            public DialogHandle(Action onDispose = null)
            {
                _onDispose = onDispose;
            }

            public bool IsDisposed { get; private set; }

            public void Dispose()
            {
                IsDisposed = true;
                _onDispose?.Invoke();
            }
        }
    }
}
