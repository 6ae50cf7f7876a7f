// Stands in for Acr.UserDialogs, which no registry here serves.
namespace Acr.UserDialogs
{
    /// <summary>A loading indicator; while shown it counts in UserDialogs.IsLoading.</summary>
    internal class ProgressDialog : IProgressDialog
    {
        public ProgressDialog(string title, MaskType? maskType)
        {
            Title = title;
            MaskType = maskType;
        }

        public string Title { get; }

        public MaskType? MaskType { get; }

        public void Show()
        {
            UserDialogs.SetLoading(this, true);
        }

        public void Hide()
        {
            UserDialogs.SetLoading(this, false);
        }

        public void Dispose()
        {
            Hide();
        }
    }
}
