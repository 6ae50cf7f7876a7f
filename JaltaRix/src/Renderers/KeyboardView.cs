/*
 * Grid subclass that adds no behaviour of its own; its constructor is empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace JaltaRix.Renderers
{
	public class KeyboardView : Grid
	{
		#region CONSTRUCTORS

		public KeyboardView()
		{
		}

		#endregion CONSTRUCTORS
	}
}
