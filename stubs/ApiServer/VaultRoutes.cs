// Stand-in for the app's backend API (not in this repository): the user's file vault (folders, files,
// star/trash/restore/move, share links, quota) and the blob store the upload/download URLs point at.
// The blob part answers the Azure Blob REST calls the app's Azure SDKs make on a SAS URL
// (Put Blob, Put Block, Put Block List, Get Block List, Get Blob); bytes are kept in memory.
// Every failure answers an HTTP error status, as the app's callers check it: the older pages read the status
// (RestHelper: not 200 OK; the upload token's 400 is the storage limit), the newer ones Success or ErrorCode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ALRITRA.Core.DTOs.Storage;
using ALRITRA.Core.DTOs.Vault.Requests;
using ALRITRA.Core.DTOs.Vault.Results;
using ALRITRA.Core.Models.Vault;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using FileParam = PrideTor.FileParam;

namespace ApiServer
{
    public class VaultRec
    {
        public int Id, UserId;
        public int? ParentId;
        public string Name, Description, BlobName, MimeType;
        public bool IsFolder, IsStarred, IsTrashed, IsDeleted;
        public DateTime CreatedUtc;
        public DateTime? TrashedUtc;
        public byte[] Bytes;
    }

    public class SasGrant { public string BlobName; public bool Write; public DateTime ExpiresUtc; }

    public partial class Store
    {
        public const long VaultQuotaBytes = 1L << 30;
        public Dictionary<string, byte[]> Blobs = new Dictionary<string, byte[]>();
        public Dictionary<string, Dictionary<string, byte[]>> StagedBlocks = new Dictionary<string, Dictionary<string, byte[]>>();
        public Dictionary<string, SasGrant> Sas = new Dictionary<string, SasGrant>();
        public Dictionary<int, VaultRec> Vault = new Dictionary<int, VaultRec>();
        public Dictionary<string, (int itemId, DateTime? expires)> ShareLinks = new Dictionary<string, (int, DateTime?)>();
        public static readonly List<string> AllowedExtensions = new List<string>
            { ".jpg", ".jpeg", ".png", ".gif", ".heic", ".pdf", ".txt", ".doc", ".docx", ".xls", ".xlsx", ".mp4", ".mov", ".m4a", ".mp3" };

        /// <summary>A SAS-style URL on this server for one blob; the signature names a grant kept here.</summary>
        public string BlobUrl(Req q, string blobName, TimeSpan life, bool write)
        {
            // The sig is only a random token naming a grant kept in Sas, not a signature computed
            // over the URL with an account key as in Azure; the sv, sr, sp and se values written
            // into the URL are never read back, because only the grant's blob name, write flag and
            // expiry are checked.
            var sig = NewToken(24);
            Sas[sig] = new SasGrant { BlobName = blobName, Write = write, ExpiresUtc = Now + life };
            var path = string.Join("/", blobName.Split('/').Select(Uri.EscapeDataString));
            return $"{q.BaseUrl}/blobs/files/{path}?sv=2020-08-04&sr=b&sp={(write ? "cw" : "r")}&se={Uri.EscapeDataString((Now + life).ToString("yyyy-MM-ddTHH:mm:ssZ"))}&sig={sig}";
        }

        public VaultRec VaultOf(User u, int id) =>
            Vault.TryGetValue(id, out var v) && v.UserId == u.Id && !v.IsDeleted ? v : throw ApiError.NotFound("vault item");

        public IEnumerable<VaultRec> Descendants(VaultRec f) =>
            Vault.Values.Where(v => v.ParentId == f.Id && !v.IsDeleted).SelectMany(c => new[] { c }.Concat(Descendants(c)));

        public VaultItem ToVaultItem(VaultRec v) => new VaultItem
        {
            ItemID = v.Id, UserID = v.UserId, ParentItemID = v.ParentId, BlobName = v.BlobName, Name = v.Name, Description = v.Description,
            FileSize = v.Bytes?.LongLength ?? 0, IsFolder = v.IsFolder, CreatedDate = v.CreatedUtc, IsStarred = v.IsStarred,
            IsTrashed = v.IsTrashed, TrashedDate = v.TrashedUtc, MimeType = v.MimeType
        };

        public long VaultBytesUsed(User u) => Vault.Values.Where(v => v.UserId == u.Id && !v.IsDeleted).Sum(v => v.Bytes?.LongLength ?? 0);
    }

    public static class VaultRoutes
    {
        public static void Map(Routes r)
        {
            MapBlobs(r);

            r.Post("/api/StorageUploadToken", q =>
            {
                var b = q.Body<StorageUploadTokenRequest>();
                var name = string.IsNullOrEmpty(b.BlobName) ? Guid.NewGuid().ToString("N") : b.BlobName;
                return new StorageUploadTokenResult { BlobName = name, TokenUri = q.S.BlobUrl(q, name, TimeSpan.FromHours(1), write: true) };
            });
            r.Post("/api/Vault/uploadtoken", q =>
            {
                var size = long.TryParse(q.H("FileSizeBytes"), out var s) ? s : 0;
                if (q.S.VaultBytesUsed(q.User) + size > Store.VaultQuotaBytes) throw new ApiError(400, "The vault quota would be exceeded.");
                var name = "vault/" + q.User.Id + "/" + Guid.NewGuid().ToString("N");
                return new VaultUploadTokenResult { BlobName = name, TokenUri = q.S.BlobUrl(q, name, TimeSpan.FromHours(6), write: true) };
            });
            r.Post("/api/VaultAccount", q => q.User.Id);
            r.Get("/api/VaultAccount/getQuotaInfo", q => new VaultQuotaInfo
            {
                UserID = q.User.Id, QuotaID = 1, QuotaBytesUsed = q.S.VaultBytesUsed(q.User), QuotaDisplayName = "1 GB", QuotaMaxBytes = Store.VaultQuotaBytes
            });

            r.Get("/api/vault/file/getFileItems", q =>
            {
                var parent = q.QIntN("ParentItemID");
                // Files only: the app lists a folder's subfolders through getSubfolders.
                var items = q.S.Vault.Values.Where(v => v.UserId == q.User.Id && !v.IsFolder && !v.IsDeleted && !v.IsTrashed && v.ParentId == parent);
                var desc = string.Equals(q.Q("SortDirection"), "desc", StringComparison.OrdinalIgnoreCase) || q.Q("SortDirection") == "1";
                Func<VaultRec, object> key = (q.Q("SortColumn") ?? "").ToLowerInvariant() switch
                {
                    "createddate" or "date" => v => v.CreatedUtc,
                    "filesize" or "size" => v => v.Bytes?.LongLength ?? 0,
                    _ => v => v.Name?.ToLowerInvariant()
                };
                var ordered = desc ? items.OrderByDescending(key) : items.OrderBy(key);
                return MessagingRoutes.Page(ordered, q.QInt("PageNumber", 1), q.QInt("PageSize", 50)).Select(q.S.ToVaultItem).ToList();
            });
            r.Get("/api/vault/item/getStarredItems", q =>
                q.S.Vault.Values.Where(v => v.UserId == q.User.Id && !v.IsDeleted && !v.IsTrashed && v.IsStarred).OrderBy(v => v.Name).Select(q.S.ToVaultItem).ToList());
            r.Get("/api/vault/item/getTrashedItems", q =>
                q.S.Vault.Values.Where(v => v.UserId == q.User.Id && !v.IsDeleted && v.IsTrashed).OrderByDescending(v => v.TrashedUtc).Select(q.S.ToVaultItem).ToList());
            r.Get("/api/vault/item/search", q =>
            {
                var term = q.Q("searchTerm") ?? "";
                var trash = q.QBool("searchTrash");
                return q.S.Vault.Values.Where(v => v.UserId == q.User.Id && !v.IsDeleted && v.IsTrashed == trash
                        && ((v.Name ?? "").IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0 || (v.Description ?? "").IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0))
                    .OrderBy(v => v.Name).Select(q.S.ToVaultItem).ToList();
            });
            r.Get("/api/vault/item/checkRestoreLocation", q =>
            {
                // How many folders above the item are trashed or gone: more than 0 means it would be restored to the
                // vault root, and the app asks first (the newer UI's VaultItemActionSheet and ItemOptionsPopover and
                // Views/Vault's popover read a nonzero answer so; Pages/Vault's popover reads 0 so).
                var count = 0;
                int? id = q.QIntN("parentItemID");
                while (id != null)
                {
                    if (!q.S.Vault.TryGetValue(id.Value, out var p)) return count + 1;
                    if (p.IsTrashed || p.IsDeleted) count++;
                    id = p.ParentId;
                }
                return count;
            });
            r.Get("/api/vault/item/getPreviewInfo", q =>
            {
                var v = q.S.VaultOf(q.User, q.QInt("itemID"));
                return new VaultItemPreviewInfo
                {
                    ItemID = v.Id, BlobName = v.BlobName, PreviewUrl = v.IsFolder ? null : q.S.BlobUrl(q, v.BlobName, TimeSpan.FromMinutes(15), write: false),
                    ParentItemName = v.ParentId != null && q.S.Vault.TryGetValue(v.ParentId.Value, out var p) ? p.Name : "Vault"
                };
            });
            r.Get("/api/vault/download/getDownloadUrl", q =>
            {
                var v = q.S.VaultOf(q.User, q.QInt("vaultItemID"));
                if (v.IsFolder) throw ApiError.Bad("A folder can't be downloaded.");
                return q.S.BlobUrl(q, v.BlobName, TimeSpan.FromMinutes(15), write: false);
            });
            r.Get("/api/vault/share/getlink", q =>
            {
                var v = q.S.VaultOf(q.User, q.QInt("ItemID"));
                return ShareLink(q, v, q.QLong("ExpiresWhenTicks"));
            });
            r.Post("/api/vault/share/sendShareEmail", q =>
            {
                var b = q.Body<ShareEmailParam>();
                var v = q.S.VaultOf(q.User, b.VaultItemID);
                if (string.IsNullOrWhiteSpace(b.Email)) throw ApiError.Bad("An e-mail address is required.");
                q.S.SendEmail(b.Email, $"{q.User.FullName} shared \"{v.Name}\": {ShareLink(q, v, b.ExpiresWhenTicks)} {b.Note}");
                return Res.Done();
            });
            r.Post("/api/vault/folder", q =>
            {
                var b = q.Body<NewFolderParam>();
                if (string.IsNullOrWhiteSpace(b.Name)) throw ApiError.Bad("A folder name is required.");
                if (b.ParentItemID != null && !q.S.VaultOf(q.User, b.ParentItemID.Value).IsFolder) throw ApiError.Bad("The parent is not a folder.");
                var f = new VaultRec { Id = q.S.NextId(), UserId = q.User.Id, ParentId = b.ParentItemID, Name = b.Name.Trim(), Description = b.Description, IsFolder = true, CreatedUtc = q.S.Now };
                q.S.Vault[f.Id] = f;
                return new FolderCreatedResponse { ItemID = f.Id, BlobName = f.BlobName };
            });
            r.Get("/api/vault/folder/getSubfolders", q =>
            {
                var id = q.QIntN("itemId");
                return q.S.Vault.Values.Where(v => v.UserId == q.User.Id && v.IsFolder && !v.IsDeleted && !v.IsTrashed && v.ParentId == id)
                    .OrderBy(v => v.Name).Select(q.S.ToVaultItem).ToList();
            });
            r.Post("/api/vault/file", q =>
            {
                var b = q.Body<FileParam>();
                if (b.BlobName == null || !q.S.Blobs.TryGetValue(b.BlobName, out var bytes)) throw ApiError.Bad("The file was not uploaded.");
                if (b.ParentItemID != null && !q.S.VaultOf(q.User, b.ParentItemID.Value).IsFolder) throw ApiError.Bad("The parent is not a folder.");
                var f = new VaultRec
                {
                    Id = q.S.NextId(), UserId = q.User.Id, ParentId = b.ParentItemID, Name = b.Name, Description = b.Description,
                    BlobName = b.BlobName, MimeType = b.MimeType ?? Store.MimeOf(b.Name), Bytes = bytes, CreatedUtc = q.S.Now
                };
                q.S.Vault[f.Id] = f;
                return Res.Done();
            });
            r.Post("/api/vault/attachment", q =>
            {
                var b = q.Body<VaultAttachmentParam>();
                var v = q.S.VaultOf(q.User, b.VaultItemID);
                var t = q.S.ThreadOf(q.User, b.ThreadID);
                var reply = b.ReplyID != null ? t.Items.FirstOrDefault(i => i.ItemID == b.ReplyID) : t.LastReply;
                if (reply == null || v.IsFolder) throw ApiError.Bad("The file can't be attached.");
                q.S.AddAttachment(q.User, reply, v.Name, v.Bytes, null);
                return Res.Done();
            });
            r.Post("/api/vault/journalattachment", q =>
            {
                var b = q.Body<VaultJournalAttachmentParam>();
                var v = q.S.VaultOf(q.User, b.VaultItemID);
                if (v.IsFolder) throw ApiError.Bad("A folder can't be attached.");
                q.S.AddJournalAttachment(q.User, q.S.JournalOf(q.User, b.JournalEntryID), v.Name, v.Bytes);
                return Res.Done();
            });

            r.Put("/api/vault/item/star", q => { q.S.VaultOf(q.User, q.QInt("itemID")).IsStarred = q.QBool("isStarred"); return Res.Done(); });
            r.Put("/api/vault/item/rename", q =>
            {
                var name = q.Q("newName")?.Trim();
                if (string.IsNullOrEmpty(name)) throw ApiError.Bad("A name is required.");
                q.S.VaultOf(q.User, q.QInt("itemID")).Name = name;
                return Res.Done();
            });
            r.Put("/api/vault/item/description", q => { q.S.VaultOf(q.User, q.QInt("itemID")).Description = q.Q("newDescription"); return Res.Done(); });
            r.Put("/api/vault/item/move", q =>
            {
                var v = q.S.VaultOf(q.User, q.QInt("itemID"));
                int? parent = int.TryParse(q.Q("parentItemId"), out var p) ? p : null;
                if (parent != null)
                {
                    var f = q.S.VaultOf(q.User, parent.Value);
                    if (!f.IsFolder || f.Id == v.Id || (v.IsFolder && q.S.Descendants(v).Any(d => d.Id == f.Id))) throw ApiError.Bad("The item can't be moved there.");
                }
                v.ParentId = parent;
                return Res.Done();
            });
            foreach (var kind in new[] { "folder", "file" })
            {
                var isFolder = kind == "folder";
                r.Put($"/api/vault/{kind}/trash", q => { SetTrashed(q, isFolder, true); return Res.Done(); });
                r.Put($"/api/vault/{kind}/restore", q => { SetTrashed(q, isFolder, false); return Res.Done(); });
                r.Delete($"/api/vault/{kind}/delete", q =>
                {
                    var v = Item(q, isFolder);
                    foreach (var x in new[] { v }.Concat(isFolder ? q.S.Descendants(v).ToList() : new List<VaultRec>())) Remove(q.S, x);
                    return Res.Done();
                });
            }
            r.Delete("/api/vault/item/deleteAll", q =>
            {
                foreach (var v in q.S.Vault.Values.Where(v => v.UserId == q.User.Id && v.IsTrashed && !v.IsDeleted).ToList())
                {
                    foreach (var x in new[] { v }.Concat(v.IsFolder ? q.S.Descendants(v).ToList() : new List<VaultRec>())) Remove(q.S, x);
                }
                return Res.Done();
            });
        }

        static VaultRec Item(Req q, bool folder)
        {
            var v = q.S.VaultOf(q.User, q.QInt("itemID"));
            return v.IsFolder == folder ? v : throw ApiError.NotFound(folder ? "folder" : "file");
        }

        static void SetTrashed(Req q, bool folder, bool trashed)
        {
            var v = Item(q, folder);
            v.IsTrashed = trashed;
            v.TrashedUtc = trashed ? q.S.Now : null;
            // Restored under a parent that is trashed or gone: back to the vault root.
            if (!trashed)
            {
                int? id = v.ParentId;
                while (id != null && q.S.Vault.TryGetValue(id.Value, out var p))
                {
                    if (p.IsTrashed || p.IsDeleted) { v.ParentId = null; break; }
                    id = p.ParentId;
                }
            }
        }

        static void Remove(Store s, VaultRec v)
        {
            v.IsDeleted = true;
            if (v.BlobName != null && s.Vault.Values.All(x => x == v || x.BlobName != v.BlobName || x.IsDeleted)) s.Blobs.Remove(v.BlobName);
            v.Bytes = null;
        }

        static string ShareLink(Req q, VaultRec v, long? expiresTicks)
        {
            var token = Store.NewToken(18);
            q.S.ShareLinks[token] = (v.Id, expiresTicks.HasValue ? new DateTime(expiresTicks.Value, DateTimeKind.Utc) : null);
            return $"{q.BaseUrl}/share/{token}";
        }

        static void MapBlobs(Routes r)
        {
            var s = r.S;
            // Shared links: anyone holding the link gets the file until it expires.
            r.App.MapGet("/share/{token}", (string token) =>
            {
                lock (s)
                {
                    if (!s.ShareLinks.TryGetValue(token, out var l) || (l.expires != null && l.expires < s.Now)) return Results.NotFound();
                    var v = s.Vault.TryGetValue(l.itemId, out var x) && !x.IsDeleted && !x.IsTrashed ? x : null;
                    if (v == null || v.IsFolder) return Results.NotFound();
                    return Results.File(v.Bytes, v.MimeType ?? "application/octet-stream", v.Name);
                }
            });
            // The container segment is ignored and blobs are keyed by their path alone, whereas
            // Azure keeps each container's blobs apart.
            r.App.MapMethods("/blobs/{container}/{**blob}", new[] { "GET", "HEAD", "PUT" }, async (HttpContext ctx, string container, string blob) =>
            {
                blob = Uri.UnescapeDataString(blob ?? "");
                var sig = ctx.Request.Query["sig"].ToString();
                var comp = ctx.Request.Query["comp"].ToString();
                byte[] body;
                using (var ms = new MemoryStream()) { await ctx.Request.Body.CopyToAsync(ms); body = ms.ToArray(); }
                lock (s)
                {
                    if (!s.Sas.TryGetValue(sig, out var grant) || grant.ExpiresUtc < s.Now || grant.BlobName != blob)
                        return Results.StatusCode(403);
                    ctx.Response.Headers["x-ms-version"] = "2020-08-04";
                    ctx.Response.Headers["x-ms-request-id"] = Guid.NewGuid().ToString();
                    // The ETag and Last-Modified values are new on every request, so a blob never
                    // keeps one ETag and its Last-Modified is the request time; Azure gives a
                    // stable ETag for each version of a blob and reports the time of its last
                    // write.
                    ctx.Response.Headers["ETag"] = "\"0x" + s.NextId().ToString("X") + "\"";
                    ctx.Response.Headers["Last-Modified"] = s.Now.ToString("R");
                    var method = ctx.Request.Method;
                    if (method == "PUT")
                    {
                        if (!grant.Write) return Results.StatusCode(403);
                        if (comp == "block")
                        {
                            // Any block id string is accepted as given, whereas Azure requires
                            // Base64 ids that all have the same length within one blob.
                            var id = ctx.Request.Query["blockid"].ToString();
                            if (!s.StagedBlocks.TryGetValue(blob, out var staged)) s.StagedBlocks[blob] = staged = new Dictionary<string, byte[]>();
                            staged[id] = body;
                            return Results.StatusCode(201);
                        }
                        if (comp == "blocklist")
                        {
                            // Every child element is read as an id of a staged block, whatever its
                            // name (Latest, Committed or Uncommitted). Committed blocks are not
                            // kept after a commit, so a list that reuses an already committed
                            // block gets 400 here, where Azure accepts it.
                            var ids = XDocument.Load(new MemoryStream(body)).Root.Elements().Select(e => e.Value.Trim()).ToList();
                            s.StagedBlocks.TryGetValue(blob, out var staged);
                            staged ??= new Dictionary<string, byte[]>();
                            if (ids.Any(i => !staged.ContainsKey(i))) return Results.StatusCode(400);
                            s.Blobs[blob] = ids.SelectMany(i => staged[i]).ToArray();
                            s.StagedBlocks.Remove(blob);
                            return Results.StatusCode(201);
                        }
                        // Put Blob is taken without checking the x-ms-blob-type header, which
                        // Azure requires, and the content type sent with the upload is not stored.
                        s.Blobs[blob] = body;
                        return Results.StatusCode(201);
                    }
                    if (comp == "blocklist")
                    {
                        s.StagedBlocks.TryGetValue(blob, out var staged);
                        // The blocklisttype query is ignored and CommittedBlocks is always empty,
                        // even after a commit; Azure lists the committed blocks of a committed
                        // blob.
                        var xml = new XElement("BlockList",
                            new XElement("CommittedBlocks"),
                            new XElement("UncommittedBlocks", (staged ?? new Dictionary<string, byte[]>()).Select(kv =>
                                new XElement("Block", new XElement("Name", kv.Key), new XElement("Size", kv.Value.Length)))));
                        return Results.Text("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml, "application/xml");
                    }
                    if (!s.Blobs.TryGetValue(blob, out var bytes)) return Results.StatusCode(404);
                    ctx.Response.Headers["x-ms-blob-type"] = "BlockBlob";
                    // A HEAD answers an empty body, so its Content-Length is 0 rather than the
                    // blob size that Azure's Get Blob Properties reports. A GET ignores Range and
                    // x-ms-range and always returns the whole blob with 200, typed by a guess from
                    // the name instead of the type stored at upload.
                    return method == "HEAD"
                        ? Results.Bytes(Array.Empty<byte>(), Store.MimeOf(blob))
                        : Results.Bytes(bytes, Store.MimeOf(blob));
                }
            });
        }
    }
}
