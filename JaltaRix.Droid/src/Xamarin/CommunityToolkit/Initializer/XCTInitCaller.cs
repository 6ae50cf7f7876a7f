/*
 * Calls the Xamarin Community Toolkit's XCT.Init whenever CallInit is invoked.
 */
namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
          Xamarin.CommunityToolkit.Helpers.XCT.Init();
        }
    }
}
