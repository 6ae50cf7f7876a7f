/*
 * Chooses between the messages and calls views; Messages is zero and therefore the default.
 */
namespace JaltaRix.Communication.Controls
{
	public enum NavigationSelected
    {
        Messages = 0,
        Calls = 1
    }
}
