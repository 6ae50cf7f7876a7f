using System.Threading.Tasks;

namespace JaltaRix.Rebrand.Xaml.Controls
{
    /// <summary>
    /// The hooks BasePage calls and its pages override, with empty defaults as in BaseSubPage.
    /// </summary>
    public abstract partial class BasePage
    {
        protected virtual void InitPage()
        {

        }

        public virtual void SetOrUpdatePage_UI(bool isUpdate)
        {

        }

        protected virtual void SetLoadingState()
        {

        }

        protected virtual void SetLoadedState()
        {

        }

        protected virtual void SetDisconnectedState()
        {

        }

        protected virtual void SetErrorState()
        {

        }

        protected virtual void SetWelcomeState()
        {

        }
    }

    public abstract partial class BasePage<V>
    {
        protected virtual void InitViewModel()
        {

        }

        /// <summary>
        /// The defaults return false, which leads to the Disconnected or Error branch.
        /// </summary>
        public virtual Task<bool> GetViewModelDataFromApi_Async()
        {
            return Task.FromResult(false);
        }

        public virtual Task<bool> UpdateViewModelDataFromApi_Async()
        {
            return Task.FromResult(false);
        }

        public virtual Task<bool> ResetViewModelDataFromApi_Async()
        {
            return Task.FromResult(false);
        }

        public virtual Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            return Task.CompletedTask;
        }
    }
}
