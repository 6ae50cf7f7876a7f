// Stand-in for the app's backend API (not in this repository): phone and video calling. It keeps the
// records the app asks for (phone sessions and call logs, video rooms, video voicemails, status changes,
// logged actions) and the calling settings; there is no media, so no recordings or transcripts exist.
// Phone calls use calling minutes, which the billing stand-in never sells (a test's /_test call may add some).
using System;
using System.Collections.Generic;
using System.Linq;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.DTOs.Calling.Results;
using ALRITRA.Core.DTOs.LorlaRioCalling.Requests;
using ALRITRA.Core.DTOs.LorlaRioCalling.Results;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;
using ALRITRA.Core.ThirdParty.Rev;

namespace ApiServer
{
    public class CallActionRec { public int ItemId; public CallType Type; public int UserId; public string Action; public string Data; public DateTime When; }

    public partial class Store
    {
        /// <summary>ApiRequestResult.ErrorCode values of a refused phone session that the app shows the message of
        /// (its ApiErrorCode; the older ConfirmPhoneCallPopup checks the same two numbers).</summary>
        public const int NoMinutesAvailableCode = 80208;
        public const int UserCannotStartCallCode = 0;
        public Dictionary<int, CallLog> CallLogs = new Dictionary<int, CallLog>();
        public Dictionary<int, VideoCall> VideoCalls = new Dictionary<int, VideoCall>();
        public Dictionary<int, VideoVoicemail> Voicemails = new Dictionary<int, VideoVoicemail>();
        public Dictionary<int, int?> VideoCallThreads = new Dictionary<int, int?>();
        public List<CallActionRec> CallActions = new List<CallActionRec>();
        public Dictionary<string, int> RoomTokens = new Dictionary<string, int>();

        public bool AllowsPhoneCalls(User u) => u.AllowCallsFromMatchedUser && u.MobilePhoneVerified && !string.IsNullOrEmpty(u.MobilePhone);
    }

    public static class CallingRoutes
    {
        /// <summary>A video call not ended yet: ringing in the waiting room, answered, or under way.</summary>
        static readonly VideoCallStatus[] Active = { VideoCallStatus.WaitingRoom, VideoCallStatus.Accepted, VideoCallStatus.InProgress };

        /// <summary>The app's call managers report a call in progress under their own names; the record keeps the
        /// name the call details and history read (Rejected, Missed, InProgress, Completed, Dropped, Error), with the
        /// meaning the details page and its helper texts give it: unanswered (Missed), abandoned by the caller before the
        /// other joined (Dropped), or ended by the other side's leaving (TimedOut, a "Disconnected video call").</summary>
        static VideoCallStatus Recorded(VideoCallStatus reported) => reported switch
        {
            VideoCallStatus.Ongoing => VideoCallStatus.InProgress,
            VideoCallStatus.Declined => VideoCallStatus.Rejected,
            VideoCallStatus.TimeOut => VideoCallStatus.Missed,
            VideoCallStatus.Abandonned => VideoCallStatus.Dropped,
            VideoCallStatus.Ignored => VideoCallStatus.Completed,
            VideoCallStatus.RemoteCompleted or VideoCallStatus.RemoteIgnored => VideoCallStatus.TimedOut,
            _ => reported
        };

        public static void Map(Routes r)
        {
            // ---- settings ----
            r.Get("/api/Calling/GetAllowsVideoCalls", q => Res.V2<GetAllowsVideoCallsResult>(x => x.AllowsVideoCalls = q.User.AllowsVideoCalls));
            r.Post("/api/Calling/SetAllowsVideoCalls", q => { q.User.AllowsVideoCalls = q.Body<SetAllowsVideoCallsRequest>().AllowsVideoCalls; return Res.V2<SetAllowsVideoCallsResult>(); });
            r.Get("/api/Calling/GetHasCompleteCallingSetup", q => Res.V2<GetHasCompleteCallingSetupResult>(x => x.HasCompleteCallingSetup = q.User.CompletedCallingSetup));
            r.Get("/api/Calling/GetCoparentCallingSettings", q =>
            {
                var co = q.S.Coparent(q.User);
                if (co == null) return Res.V2Fail<GetCoparentCallingSettingsResult, GetCoparentCallingSettingsError>(default, "The account is not matched with a co-parent.");
                return Res.V2<GetCoparentCallingSettingsResult>(x => { x.AllowsPhoneCalls = q.S.AllowsPhoneCalls(co); x.AllowsVideoCalls = co.AllowsVideoCalls == true; });
            });
            r.Post("/api/Calling/CompleteCallingSetup", q =>
            {
                var b = q.Body<CompleteCallingSetupRequest>();
                if (b.EnablePhoneCalling && !q.User.MobilePhoneVerified)
                    return Res.V2Fail<CompleteCallingSetupResult, CompleteCallingSetupError>(default, "Verify a mobile phone number first.");
                q.User.AllowCallsFromMatchedUser = b.EnablePhoneCalling;
                q.User.AllowsVideoCalls = b.EnableVideoCalling;
                q.User.CompletedCallingSetup = true;
                return Res.V2<CompleteCallingSetupResult>();
            });
            r.Post("/api/Calling/SkipCallingSetup", q => { q.User.CompletedCallingSetup = true; return Res.V2<CompleteCallingSetupResult>(); });
            r.Post("/api/Calling/SendCoparentReminder", q =>
            {
                var b = q.Body<SendCoparentReminderRequest>();
                var co = q.S.Coparent(q.User);
                if (co == null) return Res.V2Fail<SendCoparentReminderResult, SendCoparentReminderError>(default, "The account is not matched with a co-parent.");
                q.S.SendEmail(co.Email, $"{q.User.FullName} asks you to set up {(b.RequestPhoneCalling ? "phone " : "")}{(b.RequestVideoCalling ? "video " : "")}calling.");
                return Res.V2<SendCoparentReminderResult>();
            });

            // ---- phone calls ----
            r.Post("/api/Session", q =>
            {
                var b = q.Body<NewSessionParam>();
                var co = q.S.Coparent(q.User);
                if (co == null) return new ApiRequestResult<object>(false, 400, "The account is not matched with a co-parent.");
                if (!q.S.AllowsPhoneCalls(q.User) || !q.S.AllowsPhoneCalls(co))
                    return new ApiRequestResult<object>(false, Store.UserCannotStartCallCode, "Both parents need a verified mobile phone and calling turned on.");
                if (q.User.CallingMinutes <= 0)
                    return new ApiRequestResult<object>(false, Store.NoMinutesAvailableCode, "No calling minutes are available.");
                if (b.ThreadID != null) q.S.ThreadOf(q.User, b.ThreadID.Value);
                var id = q.S.NextId();
                q.S.CallLogs[id] = new CallLog
                {
                    ItemID = id, SessionSid = "SS" + Store.NewToken(12), UserID = q.User.Id, ToUserID = co.Id, CaseID = q.User.CaseId.Value,
                    ThreadID = b.ThreadID, FromUserName = q.User.FullName, ToUserName = co.FullName, ToName = co.FullName,
                    Subject = b.ThreadID != null ? q.S.Threads[b.ThreadID.Value].Subject : null, StartTime = q.S.Now
                };
                // The waiting-room number the caller dials; one per session.
                var number = "+1555" + (id % 10000000).ToString("D7");
                return new ApiRequestResult<object>(number, true);
            });
            r.Get("/api/CallLog/GetCallLogs", q => q.S.CallLogs.Values.Where(c => c.CaseID == q.User.CaseId).OrderByDescending(c => c.StartTime).ToList());
            r.Get("/api/CallLog/GetCallLog", q => CallLogOf(q, q.QInt("callLogItemID")));
            r.Get("/api/CallLog/GetCallLogRecordingInfo", q =>
            {
                var c = CallLogOf(q, q.QInt("callLogItemID"));
                return new ApiRequestResult<CallLogRecordingInfo>(new CallLogRecordingInfo { RecordingSid = c.RecordingSid, RecordingDuration = c.RecordingDuration }, true);
            });
            r.Get("/api/CallLog/GetRecordingSasUrl", q =>
            {
                CallLogOf(q, q.QInt("callLogItemID"));
                return new ApiRequestResult<string>(false, 404, "This call has no recording.");
            });
            r.Get("/api/CallLog/GetTranscript", q => CallLogOf(q, q.QInt("callLogItemID")).TranscriptText);
            r.Get("/api/CallLog/GetTranscriptSegments", q =>
            {
                CallLogOf(q, q.QInt("callLogItemID"));
                return new ApiRequestResult<List<Segment>>(new List<Segment>(), true);
            });
            r.Get("/api/CallLog/GetTranscriptJobStatus", q =>
                q.S.CallLogs.Values.Any(c => c.CaseID == q.User.CaseId && c.RecordingSid != null && c.RecordingSid == q.Q("recordingSid")) ? "in_progress" : "not_found");
            r.Get("/api/CallLog/Search", q =>
            {
                var term = q.Q("searchTerm") ?? "";
                return q.S.CallLogs.Values.Where(c => c.CaseID == q.User.CaseId &&
                        ((c.Subject ?? "") + " " + c.FromUserName + " " + c.ToUserName).IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(c => c.ItemID).ToList();
            });

            // ---- call history ----
            r.Get("/api/Calling/GetCalls", q =>
            {
                var req = q.Query<GetCallsRequest>();
                var calls = AllCalls(q);
                calls = req.Filter switch
                {
                    FilterCallsBy.PhoneCall => calls.Where(c => c.CallType == CallType.Phone),
                    FilterCallsBy.VideoCall => calls.Where(c => c.CallType == CallType.Video),
                    FilterCallsBy.Voicemail => calls.Where(c => c.CallType == CallType.Voicemail),
                    _ => calls
                };
                if (!string.IsNullOrWhiteSpace(req.SearchTerm))
                    calls = calls.Where(c => (c.ThreadSubject ?? "").IndexOf(req.SearchTerm, StringComparison.OrdinalIgnoreCase) >= 0);
                return Res.V2<GetCallsResult>(x => x.Calls = MessagingRoutes.Page(calls, req.PageNumber, 20).ToList());
            });
            r.Get("/api/Calling/GetVoicemails", q =>
            {
                var req = q.Query<GetCallsRequest>();
                return Res.V2<GetCallsResult>(x => x.Calls = MessagingRoutes.Page(AllCalls(q).Where(c => c.CallType == CallType.Voicemail), req.PageNumber, 20).ToList());
            });
            r.Get("/api/Calling/GetUnseenVoicemails", q => Res.V2<GetCallsResult>(x => x.Calls = AllCalls(q).Where(c => c.CallType == CallType.Voicemail && c.IsUnseen).ToList()));
            r.Get("/api/VideoCalling/GetUnseenVoicemailCount", q => Res.V2<GetUnseenVoicemailCountResult>(x =>
                x.UnseenVoicemailCount = q.S.Voicemails.Values.Count(v => v.ToUserID == q.User.Id && v.ViewedWhen == null && v.Status != VideoCallStatus.VoicemailMode)));

            // ---- video calls and video voicemail ----
            r.Post("/api/VideoCalling/CreateRoom", q =>
            {
                var b = q.Body<CreateRoomRequest>();
                var co = q.S.Coparent(q.User);
                if (co == null) return Res.V2Fail<CreateRoomResult, CreateRoomError>(default, "The account is not matched with a co-parent.");
                if (b.ThreadID != null) q.S.ThreadOf(q.User, b.ThreadID.Value);
                var id = q.S.NextId();
                var token = Store.NewToken(24);
                q.S.RoomTokens[token] = id;
                if (b.Type == CallType.Voicemail)
                {
                    q.S.Voicemails[id] = new VideoVoicemail
                    {
                        ItemID = id, UserID = q.User.Id, CaseID = q.User.CaseId.Value, ToUserID = co.Id, CreatedWhen = q.S.Now,
                        Status = VideoCallStatus.VoicemailMode, Channel = "vm-" + id, StartTime = q.S.Now, ThreadID = b.ThreadID
                    };
                    return Res.V2<CreateRoomResult>(x => { x.ItemID = id; x.AccessToken = token; x.RoomName = "vm-" + id; });
                }
                if (co.AllowsVideoCalls != true) return Res.V2Fail<CreateRoomResult, CreateRoomError>(default, "Your co-parent does not accept video calls.");
                if (q.S.VideoCalls.Values.Any(v => v.CaseID == q.User.CaseId && Active.Contains(v.Status)))
                    return Res.V2Fail<CreateRoomResult, CreateRoomError>(default, "A video call is already in progress.");
                q.S.VideoCalls[id] = new VideoCall { ItemID = id, UserID = q.User.Id, CaseID = q.User.CaseId.Value, ToUserID = co.Id, CreatedWhen = q.S.Now, Status = VideoCallStatus.WaitingRoom };
                q.S.VideoCallThreads[id] = b.ThreadID;
                return Res.V2<CreateRoomResult>(x => { x.ItemID = id; x.AccessToken = token; x.RoomName = "room-" + id; });
            });
            r.Get("/api/VideoCalling/JoinRoom", q =>
            {
                var v = VideoCallOf(q, q.QInt("JoinVideoCallItemID"));
                if (v.ToUserID != q.User.Id || v.Status != VideoCallStatus.WaitingRoom)
                    return Res.V2Fail<JoinRoomResult, JoinRoomError>(default, "The call can no longer be joined.");
                v.Status = VideoCallStatus.Accepted;
                v.StartTime = q.S.Now;
                var token = Store.NewToken(24);
                q.S.RoomTokens[token] = v.ItemID;
                return Res.V2<JoinRoomResult>(x => { x.AccessToken = token; x.RoomName = "room-" + v.ItemID; });
            });
            r.Get("/api/VideoCalling/CompleteRoom", q =>
            {
                var req = q.Query<CompleteRoomRequest>();
                if (req.Type == CallType.Voicemail)
                {
                    var vm = VoicemailOf(q, req.ItemID);
                    if (vm.UserID == q.User.Id && vm.EndTime == null)
                    {
                        vm.EndTime = q.S.Now;
                        vm.Duration = (int)(vm.EndTime.Value - vm.StartTime.Value).TotalSeconds;
                        vm.Status = VideoCallStatus.Completed;
                    }
                    return Res.V2<CompleteRoomResult>();
                }
                var v = VideoCallOf(q, req.ItemID);
                if (Active.Contains(v.Status))
                {
                    v.Status = v.StartTime == null ? VideoCallStatus.Missed : VideoCallStatus.Completed;
                    v.EndTime = q.S.Now;
                }
                return Res.V2<CompleteRoomResult>();
            });
            r.Get("/api/VideoCalling/UpdateCall", q =>
            {
                var req = q.Query<UpdateCallRequest>();
                if (req.CallType == CallType.Voicemail) SetVoicemailStatus(q, VoicemailOf(q, req.ItemID), req.NewStatus);
                else SetStatus(q, VideoCallOf(q, req.ItemID), req.NewStatus);
                q.S.CallActions.Add(new CallActionRec { ItemId = req.ItemID, Type = req.CallType, UserId = q.User.Id, Action = req.Action.ToString(), Data = req.ActionData, When = q.S.Now });
                return Res.V2<UpdateCallResult>();
            });
            r.Get("/api/VideoCalling/UpdateVideoCallStatus", q =>
            {
                var req = q.Query<UpdateVideoCallStatusRequest>();
                var v = VideoCallOf(q, req.VideoCallId);
                SetStatus(q, v, req.NewStatus);
                return Res.V2<UpdateVideoCallStatusResult>(x => x.NewStatus = v.Status);
            });
            r.Get("/api/VideoCalling/UpdateVoicemailStatus", q =>
            {
                var req = q.Query<UpdateVoicemailStatusRequest>();
                var vm = VoicemailOf(q, req.VoicemailID);
                SetVoicemailStatus(q, vm, req.NewStatus);
                return Res.V2<UpdateVideoCallStatusResult>(x => x.NewStatus = vm.Status);
            });
            // The caller's call manager polls this for the decline, under its own name.
            r.Get("/api/VideoCalling/GetVideoCallStatus", q => Res.V2<GetVideoCallStatusResult>(x =>
                x.Status = VideoCallOf(q, q.QInt("ItemID")).Status is var s && s == VideoCallStatus.Rejected ? VideoCallStatus.Declined : s));
            r.Get("/api/VideoCalling/GetVideoCall", q => Res.V2<GetVideoCallResult>(x => x.Value = VideoCallOf(q, q.QInt("ItemID"))));
            r.Get("/api/VideoCalling/GetActiveVideoCall", q =>
            {
                var v = q.S.VideoCalls.Values.Where(c => c.CaseID == q.User.CaseId && Active.Contains(c.Status)).OrderByDescending(c => c.CreatedWhen).FirstOrDefault();
                return v == null ? Res.V2Fail<GetVideoCallResult, GetVideoCallError>(default, "No active video call.") : Res.V2<GetVideoCallResult>(x => x.Value = v);
            });
            r.Get("/api/VideoCalling/GetVideoVoicemail", q =>
            {
                var vm = VoicemailOf(q, q.QInt("ItemID"));
                if (vm.ToUserID == q.User.Id && vm.ViewedWhen == null) vm.ViewedWhen = q.S.Now;
                return Res.V2<GetVideoVoicemailResult>(x => x.Value = vm);
            });
            r.Get("/api/VideoCalling/GetVideoCallRecording", q =>
            {
                VideoCallOf(q, q.QInt("ItemID"));
                return Res.V2Fail<GetVideoRecordingResult, GetVideoRecordingError>(default, "This call has no recording.");
            });
            r.Get("/api/VideoCalling/GetVideoVoicemailRecording", q =>
            {
                VoicemailOf(q, q.QInt("ItemID"));
                return Res.V2Fail<GetVideoRecordingResult, GetVideoRecordingError>(default, "This voicemail has no recording.");
            });
            r.Get("/api/VideoCalling/GetVideoCallTranscript", q => { VideoCallOf(q, q.QInt("ItemID")); return Res.V2<GetVideoTranscriptResult>(x => x.Value = new List<Segment>()); });
            r.Get("/api/VideoCalling/GetVideoVoicemailTranscript", q => { VoicemailOf(q, q.QInt("ItemID")); return Res.V2<GetVideoTranscriptResult>(x => x.Value = new List<Segment>()); });
            r.Get("/api/VideoCalling/GetRecordingUrl", q => Res.V2Fail<GetRecordingUrlResult, GetRecordingUrlError>(default, "No recording exists for this channel."));
            r.Post("/api/VideoCalling/LogAction", q =>
            {
                var b = q.Body<LogActionRequest>();
                q.S.CallActions.Add(new CallActionRec { ItemId = b.ItemID, Type = b.CallType, UserId = q.User.Id, Action = b.Action.ToString(), Data = b.Data, When = q.S.Now });
                return Res.V2<LogActionResult>();
            });
        }

        static void SetStatus(Req q, VideoCall v, VideoCallStatus reported)
        {
            if (!Active.Contains(v.Status)) return;   // the first end a side reports stands
            var s = v.Status = Recorded(reported);
            if ((s == VideoCallStatus.Accepted || s == VideoCallStatus.InProgress) && v.StartTime == null) v.StartTime = q.S.Now;
            if (!Active.Contains(s) && v.EndTime == null) v.EndTime = q.S.Now;
        }

        static void SetVoicemailStatus(Req q, VideoVoicemail vm, VideoCallStatus s)
        {
            vm.Status = s;
            if (s != VideoCallStatus.VoicemailMode && vm.EndTime == null)
            {
                vm.EndTime = q.S.Now;
                vm.Duration = (int)(vm.EndTime.Value - (vm.StartTime ?? vm.CreatedWhen)).TotalSeconds;
            }
        }

        static CallLog CallLogOf(Req q, int id) =>
            q.S.CallLogs.TryGetValue(id, out var c) && c.CaseID == q.User.CaseId ? c : throw ApiError.NotFound("call log");

        static VideoCall VideoCallOf(Req q, int id) =>
            q.S.VideoCalls.TryGetValue(id, out var v) && v.CaseID == q.User.CaseId ? v : throw ApiError.NotFound("video call");

        static VideoVoicemail VoicemailOf(Req q, int id) =>
            q.S.Voicemails.TryGetValue(id, out var v) && v.CaseID == q.User.CaseId ? v : throw ApiError.NotFound("voicemail");

        static IEnumerable<GenericCall> AllCalls(Req q)
        {
            string Subject(int? t) => t != null && q.S.Threads.TryGetValue(t.Value, out var th) ? th.Subject : null;
            var list = new List<GenericCall>();
            list.AddRange(q.S.CallLogs.Values.Where(c => c.CaseID == q.User.CaseId).Select(c => new GenericCall
            {
                CallType = CallType.Phone, ItemID = c.ItemID, CaseID = c.CaseID, UserID = c.UserID, ToUserID = c.ToUserID, ThreadID = c.ThreadID,
                ThreadSubject = Subject(c.ThreadID), CreatedWhen = c.StartTime, StartTime = c.StartTime, EndTime = c.EndTime, Status = c.Status
            }));
            list.AddRange(q.S.VideoCalls.Values.Where(v => v.CaseID == q.User.CaseId).Select(v => new GenericCall
            {
                CallType = CallType.Video, ItemID = v.ItemID, CaseID = v.CaseID, UserID = v.UserID, ToUserID = v.ToUserID,
                ThreadID = q.S.VideoCallThreads.TryGetValue(v.ItemID, out var t) ? t : null, ThreadSubject = Subject(q.S.VideoCallThreads.GetValueOrDefault(v.ItemID)),
                CreatedWhen = v.CreatedWhen, StartTime = v.StartTime, EndTime = v.EndTime, Status = ((int)v.Status).ToString(),
                IsMissedCall = v.Status == VideoCallStatus.Missed   // the backend's own flag; the app's rule only adds to it
            }));
            list.AddRange(q.S.Voicemails.Values.Where(v => v.CaseID == q.User.CaseId && v.Status != VideoCallStatus.VoicemailMode).Select(v => new GenericCall
            {
                CallType = CallType.Voicemail, ItemID = v.ItemID, CaseID = v.CaseID, UserID = v.UserID, ToUserID = v.ToUserID, ThreadID = v.ThreadID,
                ThreadSubject = Subject(v.ThreadID), CreatedWhen = v.CreatedWhen, StartTime = v.StartTime, EndTime = v.EndTime, ViewedWhen = v.ViewedWhen,
                Status = ((int)v.Status).ToString()
            }));
            foreach (var c in list)
            {
                c.Direction = c.UserID == q.User.Id ? CallDirection.Outgoing : CallDirection.Incoming;
                c.SetMissedFlags(q.User.Id);
            }
            return list.OrderByDescending(c => c.CreatedWhen);
        }
    }
}
