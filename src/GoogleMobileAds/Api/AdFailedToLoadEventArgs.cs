/*
 * Event data for a failed ad load, carrying a settable Message text.
 */
using System;

namespace GoogleMobileAds.Api
{
    // Ad failed event arguments.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs()
        {
        }

        public string Message { get; set; }
    }
}
