// Stands in for Acr.UserDialogs, which no registry here serves.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>A shown loading indicator; Dispose hides it too.</summary>
    public interface IProgressDialog : IDisposable
    {
        void Show();

        void Hide();
    }

    /// <summary>The dialogs return an IDisposable: disposing it before the answer drops the answer's action.</summary>
    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);

        IDisposable Alert(AlertConfig config);

        Task AlertAsync(string message, string title = null, string okText = null);

        Task AlertAsync(AlertConfig config);

        IDisposable Confirm(ConfirmConfig config);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);

        Task<bool> ConfirmAsync(ConfirmConfig config);

        IDisposable ActionSheet(ActionSheetConfig config);

        Task<PromptResult> PromptAsync(PromptConfig config);

        IDisposable Toast(string message);

        IDisposable Toast(ToastConfig config);

        IDisposable SuccessToast(string message);

        IDisposable ErrorToast(string message);

        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true,
                                MaskType? maskType = null);

        IProgressDialog Loading(string message, MaskType? maskType);

        void ShowLoading(string title = null, MaskType? maskType = null);

        void HideLoading();
    }
}
