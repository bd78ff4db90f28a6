/*
 * Carries the message given when an ad fails to load, as event arguments.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs()
            :base()
        {
            
        }

        public string Message
        {
            get;
            set;
        }
    }
}
