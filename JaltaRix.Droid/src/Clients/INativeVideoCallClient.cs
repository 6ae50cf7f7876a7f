/*
 * A client contract for asynchronously creating local audio and video tracks.
 */
using System.Threading.Tasks;

namespace JaltaRix.Droid.Clients
{
    public interface INativeVideoCallClient
    {
        Task<LocalMediaTracks> CreateLocalMedia_Async();
    }
}
