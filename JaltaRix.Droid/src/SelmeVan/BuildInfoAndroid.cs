/*
 * Reports the app's version name from the Android package manager, reading it afresh on each
 * access through the application context captured when the object is created.
 */
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Runtime;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.SelmeVan.BuildInfoAndroid))]
namespace JaltaRix.Droid.SelmeVan
{
    public class BuildInfoAndroid : IBuildInfo
    {
        public string Version
        {
            get => _context.PackageManager.GetPackageInfo(_context.PackageName, 0)
                    .VersionName;
        }

        readonly Context _context = Android.App.Application.Context;
    }
}
