/*
 * Registers StoragePathService with the Forms dependency service so shared code can resolve
 * IStoragePathService on Android; the class declares nothing beyond its constructor.
 */
using Java.IO;
using Android;
using Android.OS;
using Android.Provider;
using JaltaRix.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.StoragePathService))]
namespace JaltaRix.Droid.Implementations
{
    internal class StoragePathService : IStoragePathService
    {
		public StoragePathService()
		{

		}
    }
}
