/*
 * Android side of the ReturnKeyEffect, registered under the group name DraneVel. When attached, it
 * reads the ReturnKeyType string from the element's ReturnKeyEffect and sets the keyboard action
 * of the underlying edit text. Any failure is sent to the background error reporter instead of
 * being thrown.
 */
using System;
using System.Linq;
using Android.Views.InputMethods;
using JaltaRix.Droid.Helpers;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ResolutionGroupName("DraneVel")]
[assembly: Xamarin.Forms.ExportEffect(typeof(JaltaRix.Droid.Effects.ReturnKeyEffectDroid), "ReturnKeyEffect")]
namespace JaltaRix.Droid.Effects
{
    class ReturnKeyEffectDroid : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                // If no ReturnKeyEffect is attached, or the control is not a FormsEditText, the
                // null dereference that follows lands in the catch below.
                var effect = (ReturnKeyEffect)Element.Effects.FirstOrDefault(e => e is ReturnKeyEffect);
                var eReturnKeyType = effect.ReturnKeyType;

                var editText = Control as FormsEditText;

                // The comparisons ignore case, so "next" and "NEXT" both match; any other value
                // leaves the keyboard action unchanged.
                if (eReturnKeyType.Equals("Next", StringComparison.OrdinalIgnoreCase))
                    editText.ImeOptions = ImeAction.Done;
                else if (eReturnKeyType.Equals("Done", StringComparison.OrdinalIgnoreCase))
                    editText.ImeOptions = ImeAction.Done;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
