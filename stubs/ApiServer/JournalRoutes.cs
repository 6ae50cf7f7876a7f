// Stand-in for the app's backend API (not in this repository): the user's private journal entries and
// their attachments.
using System;
using System.Collections.Generic;
using System.Linq;
using ALRITRA.Core.DTOs.Journal.Requests;
using ALRITRA.Core.Models.Journal;

namespace ApiServer
{
    public partial class Store
    {
        public Dictionary<int, JournalEntry> Journal = new Dictionary<int, JournalEntry>();
        public Dictionary<int, JournalAttachment> JournalAttachments = new Dictionary<int, JournalAttachment>();

        public JournalEntry JournalOf(User u, int id) =>
            Journal.TryGetValue(id, out var e) && e.UserID == u.Id && !e.Deleted ? e : throw ApiError.NotFound("journal entry");

        public JournalAttachment AddJournalAttachment(User u, JournalEntry e, string fileName, byte[] bytes)
        {
            var now = Now;
            var blob = "journal/" + Guid.NewGuid().ToString("N") + "/" + fileName;
            Blobs[blob] = bytes;
            var a = new JournalAttachment
            {
                ItemID = NextId(), OwnerID = u.Id, JournalEntryID = e.ItemID, FileName = fileName, FileExtension = System.IO.Path.GetExtension(fileName),
                MimeType = MimeOf(fileName), BlobName = blob, UploadDateTime = now, DisplayUploadDateTime = Local(u, now), FileSize = bytes.Length
            };
            JournalAttachments[a.ItemID] = a;
            e.AttachmentCount++;
            return a;
        }
    }

    public static class JournalRoutes
    {
        public static void Map(Routes r)
        {
            r.Get("/api/JournalEntry/GetJournalEntries", q =>
                q.S.Journal.Values.Where(e => e.UserID == q.User.Id && !e.Deleted).OrderByDescending(e => e.CreatedWhen).ToList());
            r.Get("/api/JournalReport/GetJournalCount", q => q.S.Journal.Values.Count(e => e.UserID == q.User.Id && !e.Deleted));
            r.Post("/api/JournalEntryV2", q =>
            {
                var b = q.Body<NewJournalEntryParam>();
                if (string.IsNullOrWhiteSpace(b.Message) && string.IsNullOrWhiteSpace(b.Title)) throw ApiError.Bad("An entry needs a title or text.");
                var e = new JournalEntry { ItemID = q.S.NextId(), UserID = q.User.Id, CaseID = q.User.CaseId ?? 0, Title = b.Title, Message = b.Message, CreatedWhen = q.S.Now };
                q.S.Journal[e.ItemID] = e;
                return e.ItemID;
            });
            r.Put("/api/JournalEntryV2/Update", q =>
            {
                var b = q.Body<UpdateJournalEntryParam>();
                var e = q.S.JournalOf(q.User, b.JournalEntryID);
                e.Title = b.Title;
                e.Message = b.Message;
                return Res.Done();
            });
            r.Post("/api/JournalEntryDelete", q =>
            {
                var e = q.S.JournalOf(q.User, q.Body<DeleteJournalEntryParam>().ItemID ?? 0);
                e.Deleted = true;
                foreach (var a in q.S.JournalAttachments.Values.Where(a => a.JournalEntryID == e.ItemID).ToList())
                {
                    q.S.JournalAttachments.Remove(a.ItemID);
                    q.S.Blobs.Remove(a.BlobName);
                }
                return Res.Done();
            });
            r.Post("/api/JournalAttachment", q =>
            {
                if (q.FileBytes == null) return Res.Done(false, "No file was sent.");
                var e = q.S.JournalOf(q.User, int.TryParse(q.H("JournalEntryID"), out var id) ? id : 0);
                q.S.AddJournalAttachment(q.User, e, q.FileName, q.FileBytes);
                return Res.Done();
            });
            r.Get("/api/JournalAttachment/GetAttachmentsForEntry", q =>
            {
                var e = q.S.JournalOf(q.User, int.TryParse(q.H("JournalEntryID"), out var id) ? id : 0);
                return q.S.JournalAttachments.Values.Where(a => a.JournalEntryID == e.ItemID).OrderBy(a => a.UploadDateTime).ToList();
            });
            r.Get("/api/JournalAttachment/GetSasUrl", q =>
            {
                var a = Attachment(q);
                return q.S.BlobUrl(q, a.BlobName, TimeSpan.FromMinutes(15), write: false);
            });
            r.Get("/api/JournalAttachment/GetAttachmentDelete", q =>
            {
                var a = Attachment(q);
                if (int.TryParse(q.H("JournalEntryID"), out var eid) && eid != a.JournalEntryID) throw ApiError.NotFound("journal attachment");
                q.S.JournalAttachments.Remove(a.ItemID);
                q.S.Blobs.Remove(a.BlobName);
                q.S.Journal[a.JournalEntryID].AttachmentCount--;
                return Res.Done();
            });
        }

        static JournalAttachment Attachment(Req q) =>
            int.TryParse(q.H("JournalAttachmentID"), out var id) && q.S.JournalAttachments.TryGetValue(id, out var a) && a.OwnerID == q.User.Id
                ? a : throw ApiError.NotFound("journal attachment");
    }
}
