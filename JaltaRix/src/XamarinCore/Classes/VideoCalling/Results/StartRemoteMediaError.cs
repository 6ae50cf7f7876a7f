namespace JaltaRix.XamarinCore.Classes.VideoCalling.Results
{
    /// <summary>
    /// An enum declaring possible errors starting the remote audio and video in a VideoCallManager's VideoCallRoom object.
    /// </summary>
    public enum StartRemoteMediaError
    {
        /// <summary>
        /// There is no active call in progress.
        /// </summary>
        NoActiveCall,

        /// <summary>
        /// This resides in the base class.
        /// </summary>
        NoCameraDeteced,

        /// <summary>
        /// The camera is currently occupied or the device is not capable of using it.
        /// </summary>
        NoVideoDeteced,

        /// <summary>
        /// Generic error when any other unexpected exception occurs.
        /// </summary>
        Failed
    }
}
