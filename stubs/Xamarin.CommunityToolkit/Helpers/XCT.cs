// Stands in for Xamarin.CommunityToolkit, which no registry here serves.
// The Android head's XCTInitCaller calls XCT.Init() at start; there is nothing to set up on this machine.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
