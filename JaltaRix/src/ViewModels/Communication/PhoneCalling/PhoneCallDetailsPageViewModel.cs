using System.Collections.ObjectModel;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.ThirdParty.Rev;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.ViewModels.Communication.PhoneCalling
{
    /// <summary>
    /// State of the details screen of one phone call: the call log entry, its transcript and the
    /// state of the job that makes the transcript.
    /// </summary>
    public class PhoneCallDetailsPageViewModel : BaseViewModel
    {
        private CallLog _call;
        public CallLog Call { get => _call; set => SetProperty(ref _call, value); }

        private ObservableCollection<Segment> _transcriptSegmentsDisplay = new ObservableCollection<Segment>();
        public ObservableCollection<Segment> TranscriptSegmentsDisplay { get => _transcriptSegmentsDisplay; set => SetProperty(ref _transcriptSegmentsDisplay, value); }

        private string _transcriptJobStatus;
        /// <summary>
        /// The transcript job's state as the server names it ("in_progress" while it runs); null
        /// until asked.
        /// </summary>
        public string TranscriptJobStatus { get => _transcriptJobStatus; set => SetProperty(ref _transcriptJobStatus, value); }
    }
}
