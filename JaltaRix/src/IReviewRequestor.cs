/*
 * Declares one platform hook that shows the review popup, with no inputs.
 */
namespace JaltaRix
{
    public interface IReviewRequestor
    {
        void ShowReviewPopup();
    }
}
