/*
 * Names the two App Store environments, Production and Sandbox, and keeps an Apple base URL for
 * each as static read-only strings.
 */
namespace ALRITRA.Core.ThirdParty.Apple
{
    public class AppStoreEnvironment
    {
        public static readonly string Production = "Production";
        public static readonly string Sandbox = "Sandbox";
        public static readonly string SandboxBaseUrl = "https://sandbox.itunes.apple.com";
        public static readonly string ProductionBaseUrl = "https://buy.itunes.apple.com";
    }
}
