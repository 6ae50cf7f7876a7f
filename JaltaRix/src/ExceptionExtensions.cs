using System;

namespace JaltaRix
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// ex.SendInBackground() reports the exception as RaygunHelper.SendInBackground(ex) does.
        /// </summary>
        public static void SendInBackground(this Exception ex)
        {
            RaygunHelper.SendInBackground(ex);
        }
    }
}
