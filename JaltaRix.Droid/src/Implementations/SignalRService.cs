using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using ALRITRA.Core.Models.Messaging;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.SignalRService))]
namespace JaltaRix.Droid.Implementations
{
    public class SignalRService : ISignalRService
    {
        static HubConnection _hub;
        public void SetHub(string value)
        {
            string appVersion = AppSettings.Version;
            if (string.IsNullOrWhiteSpace(appVersion))
            {
                appVersion = AppInfo.VersionString;
            }
            string osVersion = $"{Device.RuntimePlatform} {DeviceInfo.VersionString}";
            string deviceInfo = $"{DeviceInfo.Manufacturer} {DeviceInfo.Model}";
            _hub = new HubConnectionBuilder()
                .WithUrl(value ?? "", (options) =>
                {
#if !DEBUG
                    options.AccessTokenProvider = () => Task.FromResult(AppSettings.AuthToken);
#endif
                    options.Headers.Add("api-version", "1");
                    options.Headers.Add("AID", "App"); // Set configurable key/value TP Header settings
                    options.Headers.Add("app-version", appVersion); // the app version? 
                    options.Headers.Add("app-agent", deviceInfo + " " + osVersion); // the device info?
                })
                .WithAutomaticReconnect()
                .Build();
        }
        public async Task Connect()
        {
            if (_hub != null)
            {
                await _hub.StartAsync();
            }
        }
        public async Task Disconnect()
        {
            if (_hub != null)
            {
                await _hub.StopAsync();
            }
        }
        public void OnMessageReceived(string methodName, Action<string> action)
        {
            _hub?.On(methodName, action);
        }
    }
}
