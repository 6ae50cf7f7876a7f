/*
 * Editor subclass that adds no behaviour of its own; its constructor is empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace JaltaRix.Renderers
{
	public class CustomEditor : Editor
	{
		#region CONSTRUCTORS

		public CustomEditor()
		{
		}

		#endregion CONSTRUCTORS
	}
}
