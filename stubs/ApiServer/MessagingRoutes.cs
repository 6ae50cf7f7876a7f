// Stand-in for the app's backend API (not in this repository): message threads, replies as posted, views,
// badge counts, search, and message attachments.
using System;
using System.Collections.Generic;
using System.Linq;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.DTOs.Messaging.Results;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Models.Case;

namespace ApiServer
{
    public class ThreadRec
    {
        public int Id;
        public int CaseId;
        public string Subject;
        public int OwnerUserId;
        public DateTime CreateDateUtc;
        public int? CallLogItemID;
        public List<MessagingThreadItem> Items = new List<MessagingThreadItem>();
        public Dictionary<int, DateTime> LastView = new Dictionary<int, DateTime>();
        public IEnumerable<MessagingThreadItem> Replies => Items.Where(i => i.ItemType == ThreadItemType.Reply);
        public MessagingThreadItem LastReply => Replies.OrderBy(i => i.EntryDateUtc).LastOrDefault();
    }

    public partial class Store
    {
        public Dictionary<int, ThreadRec> Threads = new Dictionary<int, ThreadRec>();
        public Dictionary<int, Attachment> Attachments = new Dictionary<int, Attachment>();

        public IEnumerable<ThreadRec> ThreadsOf(User u) => Threads.Values.Where(t => u.CaseId != null && t.CaseId == u.CaseId)
                                                                           .OrderByDescending(t => t.LastReply?.EntryDateUtc ?? t.CreateDateUtc);

        public ThreadRec ThreadOf(User u, int id) =>
            Threads.TryGetValue(id, out var t) && u.CaseId != null && t.CaseId == u.CaseId ? t : throw ApiError.NotFound("thread");

        public bool IsNew(ThreadRec t, User u)
        {
            var last = t.LastReply;
            if (last == null || last.UserID == u.Id) return false;
            return !t.LastView.TryGetValue(u.Id, out var seen) || seen < last.EntryDateUtc;
        }

        public ThreadRec CreateThread(User u, string subject, string message)
        {
            var t = new ThreadRec { Id = NextId(), CaseId = u.CaseId.Value, Subject = subject, OwnerUserId = u.Id, CreateDateUtc = Now };
            Threads[t.Id] = t;
            AddReply(u, t, message);
            return t;
        }

        public MessagingThreadItem AddReply(User u, ThreadRec t, string message)
        {
            var now = Now;
            var item = new MessagingThreadItem(ThreadItemType.Reply)
            {
                ItemID = NextId(), Message = message ?? "", EntryDate = Local(u, now), EntryDateUtc = now, CaseID = t.CaseId,
                ThreadID = t.Id, UserID = u.Id, Name = u.FullName, Initials = Initials(u)
            };
            t.Items.Add(item);
            t.LastView[u.Id] = now;
            var co = Coparent(u);
            if (co != null && co.SendNewMessageEmails) SendEmail(co.Email, $"New message from {u.FullName}: {t.Subject}");
            return item;
        }

        /// <summary>Files the app uploaded to the blob stand-in (by blob name) and vault files, as attachments of a reply.</summary>
        public void AttachFiles(User u, MessagingThreadItem reply, List<MobileAttachment> files, List<int> vaultFiles)
        {
            foreach (var f in files ?? new List<MobileAttachment>())
            {
                var bytes = f.BlobName != null && Blobs.TryGetValue(f.BlobName, out var b) ? b : null;
                if (bytes == null) throw ApiError.Bad($"The file {f.FileName} was not uploaded.");
                AddAttachment(u, reply, f.FileName, bytes, f.BlobName);
            }
            foreach (var id in vaultFiles ?? new List<int>())
            {
                var v = VaultOf(u, id);
                if (v.IsFolder) throw ApiError.Bad("A folder can't be attached.");
                AddAttachment(u, reply, v.Name, v.Bytes, null);
            }
        }

        public Attachment AddAttachment(User u, MessagingThreadItem reply, string fileName, byte[] bytes, string blobName)
        {
            var now = Now;
            blobName ??= "attachments/" + Guid.NewGuid().ToString("N") + "/" + fileName;
            Blobs[blobName] = bytes;
            var a = new Attachment
            {
                ItemID = NextId(), OwnerID = u.Id, ThreadID = reply.ThreadID, ReplyID = reply.ItemID, FileName = fileName,
                FileExtension = System.IO.Path.GetExtension(fileName), FileSize = bytes.Length, MimeType = MimeOf(fileName),
                BlobName = blobName, UploadDateTime = Local(u, now), UploadDateTimeUtc = now
            };
            Attachments[a.ItemID] = a;
            reply.AddAttachment(a);
            return a;
        }

        public static string MimeOf(string fileName)
        {
            switch (System.IO.Path.GetExtension(fileName ?? "").ToLowerInvariant())
            {
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".pdf": return "application/pdf";
                case ".txt": return "text/plain";
                case ".mp4": return "video/mp4";
                case ".m4a": return "audio/mp4";
                case ".doc": return "application/msword";
                case ".docx": return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                default: return "application/octet-stream";
            }
        }

        public DateTime Local(User u, DateTime utc)
        {
            try { return DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZoneInfo.FindSystemTimeZoneById(u.TimeZoneIdentifier)), DateTimeKind.Unspecified); }
            catch { return DateTime.SpecifyKind(utc, DateTimeKind.Unspecified); }
        }

        public static string Initials(User u) => $"{u.FirstName?.FirstOrDefault()}{u.LastName?.FirstOrDefault()}".ToUpperInvariant();

        public MessagingThread ToThread(ThreadRec t, User viewer, int previewLength = 0)
        {
            var last = t.LastReply;
            var owner = Users.TryGetValue(t.OwnerUserId, out var o) ? o : null;
            var lastUser = last != null && Users.TryGetValue(last.UserID, out var lu) ? lu : null;
            var preview = last?.Message ?? "";
            if (previewLength > 0 && preview.Length > previewLength) preview = preview.Substring(0, previewLength);
#pragma warning disable CS0612, CS0618
            return new MessagingThread
            {
                ThreadID = t.Id, Subject = t.Subject, LastReplyDate = last?.EntryDateUtc ?? t.CreateDateUtc, CreateDate = t.CreateDateUtc,
                HasCall = t.CallLogItemID != null, IsNew = IsNew(t, viewer), UserID = viewer.Id, TimeZoneIdentifier = viewer.TimeZoneIdentifier,
                LastReplyUserID = last?.UserID ?? 0, OwnerUserID = t.OwnerUserId, LastReplyPreview = preview,
                LastReplyFirstName = lastUser?.FirstName, LastReplyLastName = lastUser?.LastName,
                OwnerFirstName = owner?.FirstName, OwnerLastName = owner?.LastName
            };
#pragma warning restore CS0612, CS0618
        }

        /// <summary>The viewer reads the thread: a view event is recorded when the co-parent wrote since the last view.</summary>
        public void MarkViewed(ThreadRec t, User u)
        {
            if (IsNew(t, u))
            {
                var now = Now;
                t.Items.Add(new MessagingThreadItem(ThreadItemType.ThreadViewEvent)
                {
                    ItemID = NextId(), EntryDate = Local(u, now), EntryDateUtc = now, CaseID = t.CaseId, ThreadID = t.Id,
                    UserID = u.Id, Name = u.FullName, Initials = Initials(u), Message = $"Viewed by {u.FullName}"
                });
            }
            t.LastView[u.Id] = Now;
        }
    }

    public static class MessagingRoutes
    {
        public static void Map(Routes r)
        {
            r.Get("/api/Threads/GetThreadsPaged", q =>
            {
                var id = q.QIntN("ThreadID");
                var all = q.S.ThreadsOf(q.User).Where(t => id == null || id == 0 || t.Id == id);
                return Page(all, q.QInt("PageNumber", 1), q.QInt("PageSize", 20)).Select(t => q.S.ToThread(t, q.User)).ToList();
            });
            r.Get("/api/Threads/GetThreadsWithSearchTerm", q =>
            {
                var term = q.Q("searchTerm") ?? "";
                return q.S.ThreadsOf(q.User).Where(t => Matches(t, term)).Select(t => q.S.ToThread(t, q.User)).ToList();
            });
            r.Get("/api/Threads/GetNewThreadsCount", q =>
                new ApiRequestResult<int>(q.S.ThreadsOf(q.User).Count(t => q.S.IsNew(t, q.User)), true));
            r.Get("/api/Threads/GetThreadSubjectAsync", q =>
                new ApiRequestResult<object>(q.S.ThreadOf(q.User, q.QInt("threadId")).Subject, true));
            r.Post("/api/Threads/PostThread", q =>
            {
                var b = q.Body<NewThreadParam>();
                if (q.User.CaseId == null || q.S.Coparent(q.User) == null)
                    return Res.V2Fail<NewConversationResultV2, GetNewConversationResultError>(default, "The account is not matched with a co-parent.");
                if (string.IsNullOrWhiteSpace(b.Subject) || string.IsNullOrWhiteSpace(b.Message))
                    return Res.V2Fail<NewConversationResultV2, GetNewConversationResultError>(default, "A subject and a message are required.");
                var t = q.S.CreateThread(q.User, b.Subject.Trim(), b.Message);
                t.CallLogItemID = b.CallLogItemID ?? b.VideoCallItemID ?? b.VideoVoicemailItemID;
                var reply = t.LastReply;
                q.S.AttachFiles(q.User, reply, b.Files, b.VaultFiles);
                return Res.V2<NewConversationResultV2>(x => { x.ThreadID = t.Id; x.ReplyID = reply.ItemID; x.CaseID = t.CaseId; });
            });
            r.Post("/api/Reply/PostReply", q =>
            {
                var b = q.Body<NewReplyParam>();
                var t = q.S.ThreadOf(q.User, b.ThreadID);
                if (string.IsNullOrWhiteSpace(b.Message) && (b.Files?.Count ?? 0) == 0 && (b.VaultFiles?.Count ?? 0) == 0)
                    return Res.V2Fail<GetCreateMessageReplyResult, GetCreateMessageReplyResultError>(default, "A message is required.");
                var reply = q.S.AddReply(q.User, t, b.Message);
                q.S.AttachFiles(q.User, reply, b.Files, b.VaultFiles);
                return Res.V2<GetCreateMessageReplyResult>(x => x.Value = new MessageReplyResult { ThreadID = t.Id, ReplyID = reply.ItemID, CaseID = t.CaseId });
            });
            r.Get("/api/ThreadItems/GetThreadItemsPaged", q =>
            {
                var t = q.S.ThreadOf(q.User, q.QInt("ThreadID"));
                var before = q.QLong("MostRecentTicks") is long ticks ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.MaxValue;
                var size = q.QInt("PageSize", 10);
                if (q.QBool("CheckForNew", true)) q.S.MarkViewed(t, q.User);
                return t.Items.Where(i => i.EntryDateUtc < before).OrderByDescending(i => i.EntryDateUtc).Take(size > 0 ? size : 10)
                              .OrderBy(i => i.EntryDateUtc).ToList();
            });
            r.Get("/api/ThreadItems/GetLatestThreadItems", q =>
            {
                var req = q.Query<GetLatestThreadItems>();
                var t = q.S.ThreadOf(q.User, req.ThreadID);
                var after = t.Items.FirstOrDefault(i => i.ItemID == req.ItemID)?.EntryDateUtc ?? DateTime.MinValue;
                q.S.MarkViewed(t, q.User);
                return Res.V2<GetThreadResult>(x => x.Value = new ThreadViewModel
                {
                    UserID = q.User.Id, Subject = t.Subject, TimeZoneIdentifier = q.User.TimeZoneIdentifier,
                    ThreadItems = t.Items.Where(i => i.EntryDateUtc > after && i.ItemID != req.ItemID).OrderBy(i => i.EntryDateUtc).ToList()
                });
            });
            r.Get("/api/Messaging/GetConversationsPaged", q =>
            {
                var req = q.Query<GetConversationsPagedRequest>();
                return Res.V2<GetConversationsPagedResult>(x => x.Value =
                    Page(q.S.ThreadsOf(q.User), req.PageNumber, req.PageSize).Select(t => q.S.ToThread(t, q.User, req.PreviewLength)).ToList());
            });
            r.Get("/api/Messaging/SearchConversationsPaged", q =>
            {
                var req = q.Query<SearchConversationsPagedRequest>();
                var term = req.SearchTerm ?? "";
                var size = req.PageSize > 0 ? req.PageSize : 20;
                if (q.Version < 4)
                    return Res.V2<SearchConversationsPagedResult>(x => x.Value =
                        Page(q.S.ThreadsOf(q.User).Where(t => Matches(t, term)), req.PageNumber, size).Select(t => q.S.ToThread(t, q.User, req.PreviewLength)).ToList());
                var hits = new List<ConversationSearchResult>();
                foreach (var t in q.S.ThreadsOf(q.User))
                {
                    var last = t.LastReply;
                    if (Contains(t.Subject, term))
                        hits.Add(new ConversationSearchResult
                        {
                            Type = SearchResultTypeEnum.Conversation, ConversationID = t.Id, Subject = Highlight(t.Subject, term, 0),
                            IsNew = q.S.IsNew(t, q.User), ConversationCreatorID = t.OwnerUserId, MessageCreatorID = last?.UserID ?? t.OwnerUserId,
                            ConversationLastMessageCreatorID = last?.UserID ?? 0, ConversationLastMessageDate = last?.EntryDateUtc ?? t.CreateDateUtc,
                            Preview = new HighlightedTextPreview { Prefix = Cut(last?.Message, req.PreviewLength) }
                        });
                    foreach (var m in t.Replies.Where(m => Contains(m.Message, term)).OrderByDescending(m => m.EntryDateUtc))
                        hits.Add(new ConversationSearchResult
                        {
                            Type = SearchResultTypeEnum.Message, MessageID = m.ItemID, ConversationID = t.Id,
                            Subject = new HighlightedTextPreview { Prefix = t.Subject }, IsNew = q.S.IsNew(t, q.User),
                            MessageDate = m.EntryDateUtc, MessageCreatorID = m.UserID, ConversationCreatorID = t.OwnerUserId,
                            ConversationLastMessageCreatorID = last?.UserID ?? 0, ConversationLastMessageDate = last?.EntryDateUtc ?? t.CreateDateUtc,
                            Preview = Highlight(m.Message, term, req.PreviewLength)
                        });
                }
                var page = Page(hits, req.PageNumber, size).ToList();
                var pn = req.PageNumber < 1 ? 1 : req.PageNumber;
                return Res.V2<SearchConversationsPagedResultV2>(x => { x.Value = page; x.AllResultsLoaded = pn * size >= hits.Count; });
            });

            // ---- message attachments ----
            r.Get("/api/attachmentsLib/GetCaseAttachments", q =>
                q.S.Attachments.Values.Where(a => q.S.Threads.TryGetValue(a.ThreadID, out var t) && t.CaseId == q.User.CaseId)
                    .OrderByDescending(a => a.UploadDateTimeUtc).Select(a => new CaseAttachment
                    {
                        ItemID = a.ItemID, OwnerID = a.OwnerID, ThreadID = a.ThreadID, ReplyID = a.ReplyID, FileName = a.FileName,
                        FileExtension = a.FileExtension, FileSize = a.FileSize, MimeType = a.MimeType, BlobName = a.BlobName,
                        UploadDateTime = a.UploadDateTime, ThreadSubject = q.S.Threads[a.ThreadID].Subject,
                        OwnerName = q.S.Users.TryGetValue(a.OwnerID, out var o) ? o.FullName : null
                    }).ToList());
            r.Get("/api/Attachment/GetSasUrl", q =>
            {
                var a = AttachmentOf(q, q.QInt("attachmentID"));
                return q.S.BlobUrl(q, a.BlobName, TimeSpan.FromMinutes(15), write: false);
            });
            r.Post("/api/Attachment", q =>
            {
                if (q.FileBytes == null) return Res.Done(false, "No file was sent.");
                var t = q.S.ThreadOf(q.User, int.TryParse(q.H("ThreadID"), out var tid) ? tid : 0);
                var replyId = int.TryParse(q.H("ReplyID"), out var rid) ? rid : 0;
                var reply = t.Items.FirstOrDefault(i => i.ItemID == replyId && i.ItemType == ThreadItemType.Reply) ?? throw ApiError.NotFound("reply");
                if (reply.UserID != q.User.Id) return Res.Done(false, "Only the author can attach files to a reply.");
                q.S.AddAttachment(q.User, reply, q.FileName, q.FileBytes, null);
                return Res.Done();
            });
            r.Post("/api/Attachment/LogAttachmentDownloadSuccessful", q =>
            {
                var a = AttachmentOf(q, q.Body<LogAttachmentDownloadSuccessfulRequest>().AttachmentItemID);
                var t = q.S.Threads[a.ThreadID];
                var now = q.S.Now;
                var item = t.Items.First(i => i.ItemID == a.ReplyID);
                if (item.UserID != q.User.Id)
                    t.Items.Add(new MessagingThreadItem(ThreadItemType.AttachmentViewEvent)
                    {
                        ItemID = q.S.NextId(), EntryDate = q.S.Local(q.User, now), EntryDateUtc = now, CaseID = t.CaseId, ThreadID = t.Id,
                        UserID = q.User.Id, Name = q.User.FullName, Initials = Store.Initials(q.User), FileName = a.FileName,
                        Message = $"{a.FileName} viewed by {q.User.FullName}"
                    });
                return Res.V2<LogAttachmentDownloadSuccessfulResult>();
            });
            r.Get("/api/Attachment/GetAllowedAttachmentExtensions", q => Store.AllowedExtensions);
        }

        static Attachment AttachmentOf(Req q, int id) =>
            q.S.Attachments.TryGetValue(id, out var a) && q.S.Threads.TryGetValue(a.ThreadID, out var t) && t.CaseId == q.User.CaseId
                ? a : throw ApiError.NotFound("attachment");

        public static IEnumerable<T> Page<T>(IEnumerable<T> all, int pageNumber, int pageSize)
        {
            if (pageNumber < 1) pageNumber = 1;
            if (pageSize <= 0) pageSize = 20;
            return all.Skip((pageNumber - 1) * pageSize).Take(pageSize);
        }

        static bool Contains(string text, string term) =>
            !string.IsNullOrEmpty(term) && text != null && text.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0;

        static bool Matches(ThreadRec t, string term) =>
            string.IsNullOrEmpty(term) || Contains(t.Subject, term) || t.Replies.Any(m => Contains(m.Message, term));

        static string Cut(string s, int len) => s == null ? "" : len > 0 && s.Length > len ? s.Substring(0, len) : s;

        static HighlightedTextPreview Highlight(string text, string term, int previewLength)
        {
            text ??= "";
            var i = text.IndexOf(term ?? "", StringComparison.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(term) || i < 0) return new HighlightedTextPreview { Prefix = Cut(text, previewLength) };
            var prefix = text.Substring(0, i);
            var suffix = text.Substring(i + term.Length);
            if (previewLength > 0)
            {
                var room = Math.Max(0, previewLength - term.Length);
                if (prefix.Length > room / 2) prefix = prefix.Substring(prefix.Length - room / 2);
                suffix = Cut(suffix, Math.Max(0, room - prefix.Length));
            }
            return new HighlightedTextPreview { Prefix = prefix, HighlightedText = text.Substring(i, term.Length), Suffix = suffix };
        }
    }
}
