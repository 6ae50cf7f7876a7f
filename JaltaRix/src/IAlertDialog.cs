/*
 * Contract for awaitable alerts: a plain message whose cancel label defaults to "OK", or a title
 * and message shown with any number of actions.
 */
using System.Threading.Tasks;

namespace JaltaRix
{
    public interface IAlertDialog
    {
        Task DisplayAlert(string title, string message, string cancel = "OK");
        Task ShowActionSheetAsAlert(string title, string message, params AlertAction[] alertActions);
    }
}
