/*
 * Declares one platform hook, CreateActivity, which takes no inputs and returns nothing.
 */
namespace JaltaRix.Interfaces.VideoCalling;

public interface IVoipCallManager
{
    void CreateActivity();
}
