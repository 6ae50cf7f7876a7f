namespace JaltaRix.XamarinCore.Classes.VideoCalling.Results
{
    /// <summary>
    /// An enum declaring possible errors more connecting to the remote participant in a VideoCallManager's VideoCallRoom object.
    /// </summary>
    public enum GetRemoteMediaError
    {
        /// <summary>
        /// There is no remote participant in the room.
        /// </summary>
        NoRemoteParticipants,

        /// <summary>
        /// The remote participant object in the room is invalid.
        /// </summary>
        InvalidRemoteParticipants,

        /// <summary>
        /// The remote participants is missing audio or video tracks.
        /// </summary>
        MissingTracks,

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
