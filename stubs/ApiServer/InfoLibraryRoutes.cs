// Stand-in for the app's backend API (not in this repository): the info library. Tabs are the case's,
// cards are their author's and seen by the co-parent when shared; fields as entered; who viewed what.
using System;
using System.Collections.Generic;
using System.Linq;
using ALRITRA.Core.DTOs.InfoLibrary;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using ALRITRA.Core.Models.InfoLibrary;

namespace ApiServer
{
    public class TabRec { public int Id, CaseId; public string Name; }

    public class CardRec
    {
        public int Id, TabId, UserId, CaseId;
        public bool Shared;
        public string Title, Description;
        public DateTimeOffset Created;
        public DateTimeOffset? Updated;
        public List<InfoLibraryField> Fields = new List<InfoLibraryField>();
        public Dictionary<int, DateTimeOffset> Viewed = new Dictionary<int, DateTimeOffset>();
    }

    public partial class Store
    {
        public Dictionary<int, TabRec> Tabs = new Dictionary<int, TabRec>();
        public Dictionary<int, CardRec> Cards = new Dictionary<int, CardRec>();

        public IEnumerable<CardRec> CardsFor(User u) =>
            Cards.Values.Where(c => u.CaseId != null && c.CaseId == u.CaseId && (c.UserId == u.Id || c.Shared));

        public CardRec CardOf(User u, int? id) =>
            id != null && Cards.TryGetValue(id.Value, out var c) && CardsFor(u).Contains(c) ? c : throw ApiError.NotFound("card");

        public TabRec TabOf(User u, int? id) =>
            id != null && Tabs.TryGetValue(id.Value, out var t) && t.CaseId == u.CaseId ? t : throw ApiError.NotFound("tab");

        public bool Unviewed(CardRec c, User u) =>
            c.UserId != u.Id && (!c.Viewed.TryGetValue(u.Id, out var v) || v < (c.Updated ?? c.Created));

        public InfoLibraryCard ToCard(CardRec c, User u) => new InfoLibraryCard
        {
            ItemID = c.Id, TabID = c.TabId, UserID = c.UserId, Shared = c.Shared, Title = c.Title, Description = c.Description,
            CreatedWhen = c.Created, UpdatedWhen = c.Updated, ViewedWhen = c.Viewed.TryGetValue(u.Id, out var v) ? v : null,
            Fields = c.Fields.Select(f => new InfoLibraryField { ItemID = f.ItemID, CardID = c.Id, Content = f.Content, Type = f.Type }).ToList(),
            TabName = Tabs.TryGetValue(c.TabId, out var t) ? t.Name : null
        };

        public InfoLibraryCardDto ToCardDto(CardRec c, User u)
        {
            var card = ToCard(c, u);
            return new InfoLibraryCardDto
            {
                ItemID = card.ItemID, TabID = card.TabID, UserID = card.UserID, Shared = card.Shared, Title = card.Title, Description = card.Description,
                CreatedWhen = card.CreatedWhen, UpdatedWhen = card.UpdatedWhen, ViewedWhen = card.ViewedWhen, TabName = card.TabName,
                Fields = card.Fields.Select(f => new InfoLibraryFieldDto { ItemID = f.ItemID, CardID = f.CardID, Content = f.Content, Type = f.Type }).ToList()
            };
        }
    }

    public static class InfoLibraryRoutes
    {
        public static void Map(Routes r)
        {
            r.Get("/api/InfoLibrary/GetTabs", q => Res.V2<GetTabsResult>(x => x.Value =
                q.S.Tabs.Values.Where(t => t.CaseId == q.User.CaseId).OrderBy(t => t.Id).Select(t => new InfoLibraryTab { ItemID = t.Id, Name = t.Name }).ToList()));
            r.Get("/api/InfoLibrary/GetTab", q =>
            {
                var t = q.S.TabOf(q.User, q.Query<GetTabRequest>().TabID);
                return Res.V2<GetTabResult>(x => x.Value = new InfoLibraryTab { ItemID = t.Id, Name = t.Name });
            });
            r.Get("/api/InfoLibrary/GetAllCards", q =>
            {
                var req = q.Query<GetAllCardsRequest>();
                var cards = q.S.CardsFor(q.User).Where(c => req.TabID == null || req.TabID == 0 || c.TabId == req.TabID);
                if (!string.IsNullOrWhiteSpace(req.SearchTerm))
                    cards = cards.Where(c => (c.Title + " " + c.Description + " " + string.Join(" ", c.Fields.Select(f => f.Content)))
                                             .IndexOf(req.SearchTerm, StringComparison.OrdinalIgnoreCase) >= 0);
                cards = req.FilterBy switch
                {
                    FilterCardsBy.Shared => cards.Where(c => c.Shared),
                    FilterCardsBy.Private => cards.Where(c => !c.Shared),
                    FilterCardsBy.MyCards => cards.Where(c => c.UserId == q.User.Id),
                    FilterCardsBy.CoparentsCards => cards.Where(c => c.UserId != q.User.Id),
                    _ => cards
                };
                cards = req.SortBy switch
                {
                    SortCardsBy.OldestToNewest => cards.OrderBy(c => c.Created),
                    SortCardsBy.TitleAsc or SortCardsBy.ByName => cards.OrderBy(c => c.Title, StringComparer.OrdinalIgnoreCase),
                    SortCardsBy.TitleDesc => cards.OrderByDescending(c => c.Title, StringComparer.OrdinalIgnoreCase),
                    SortCardsBy.ByUpdatedWhen => cards.OrderByDescending(c => c.Updated ?? c.Created),
                    _ => cards.OrderByDescending(c => c.Created)
                };
                return Res.V2<GetAllCardsClientResult>(x => x.Value = cards.Select(c => q.S.ToCardDto(c, q.User)).ToList());
            });
            r.Get("/api/InfoLibrary/GetCard", q =>
            {
                var c = q.S.CardOf(q.User, q.Query<GetCardRequest>().CardID);
                return Res.V2<GetCardResult>(x => x.Value = q.S.ToCard(c, q.User));
            });
            r.Get("/api/InfoLibrary/GetUnviewedCardsCount", q => Res.V2<GetUnviewedCardsCountResult>(x => x.Value = q.S.CardsFor(q.User).Count(c => q.S.Unviewed(c, q.User))));
            r.Post("/api/InfoLibrary/CreateTab", q =>
            {
                var name = q.Body<CreateTabRequest>().Name?.Trim();
                if (q.User.CaseId == null) return Res.V2Fail<CreateTabResult, CreateTabError>(default, "The account is not matched with a co-parent.");
                if (string.IsNullOrEmpty(name) || name.Length > 50) return Res.V2Fail<CreateTabResult, CreateTabError>(default, "A tab name of up to 50 characters is required.");
                if (q.S.Tabs.Values.Any(t => t.CaseId == q.User.CaseId && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
                    return Res.V2Fail<CreateTabResult, CreateTabError>(CreateTabError.TabExists, "A tab with this name already exists.");
                var tab = new TabRec { Id = q.S.NextId(), CaseId = q.User.CaseId.Value, Name = name };
                q.S.Tabs[tab.Id] = tab;
                return Res.V2<CreateTabResult>();
            });
            r.Post("/api/InfoLibrary/EditTab", q =>
            {
                var b = q.Body<EditTabRequest>();
                var tab = q.S.TabOf(q.User, b.ItemID);
                var name = b.Name?.Trim();
                if (string.IsNullOrEmpty(name) || name.Length > 50) return Res.V2Fail<EditTabResult, EditTabError>(default, "A tab name of up to 50 characters is required.");
                if (q.S.Tabs.Values.Any(t => t != tab && t.CaseId == q.User.CaseId && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
                    return Res.V2Fail<EditTabResult, EditTabError>(EditTabError.DuplicateName, "A tab with this name already exists.");
                tab.Name = name;
                return Res.V2<EditTabResult>();
            });
            r.Post("/api/InfoLibrary/DeleteTab", q =>
            {
                var id = q.Body<DeleteTabRequest>().TabID;
                if (id == null || !q.S.Tabs.TryGetValue(id.Value, out var tab) || tab.CaseId != q.User.CaseId)
                    return Res.V2Fail<DeleteTabResult, DeleteTabError>(DeleteTabError.TabNotFound, "tab not found");
                if (q.S.Cards.Values.Any(c => c.TabId == tab.Id && c.UserId != q.User.Id))
                    return Res.V2Fail<DeleteTabResult, DeleteTabError>(DeleteTabError.TabNotEmpty, "The tab holds cards of your co-parent.");
                foreach (var c in q.S.Cards.Values.Where(c => c.TabId == tab.Id).ToList()) q.S.Cards.Remove(c.Id);
                q.S.Tabs.Remove(tab.Id);
                return Res.V2<DeleteTabResult>();
            });
            r.Post("/api/InfoLibrary/CreateCard", q =>
            {
                var b = q.Body<CreateCardRequest>();
                if (q.User.CaseId == null) return Res.V2Fail<CreateCardResult, CreateCardError>(default, "The account is not matched with a co-parent.");
                var error = Check(b.Title, b.Description, b.Fields?.Select(f => f.Content));
                if (error != null) return Res.V2Fail<CreateCardResult, CreateCardError>(default, error);
                // No tab (null from the older UI's "View All", 0 from the newer UI's "All cards"): a card with no tab.
                TabRec tab = null;
                if (b.TabID > 0 && (!q.S.Tabs.TryGetValue(b.TabID.Value, out tab) || tab.CaseId != q.User.CaseId))
                    return Res.V2Fail<CreateCardResult, CreateCardError>(default, "The tab was not found.");
                var c = new CardRec
                {
                    Id = q.S.NextId(), TabId = tab?.Id ?? 0, UserId = q.User.Id, CaseId = q.User.CaseId.Value, Shared = b.Shared ?? false,
                    Title = b.Title.Trim(), Description = b.Description, Created = q.S.Now
                };
                foreach (var f in b.Fields ?? new List<CreateFieldRequest>())
                    c.Fields.Add(new InfoLibraryField { ItemID = q.S.NextId(), CardID = c.Id, Content = f.Content, Type = f.Type });
                c.Viewed[q.User.Id] = q.S.Now;
                q.S.Cards[c.Id] = c;
                return Res.V2<CreateCardResult>();
            });
            r.Post("/api/InfoLibrary/EditCard", q =>
            {
                var b = q.Body<EditCardRequest>();
                var c = q.S.CardOf(q.User, b.ItemID);
                if (c.UserId != q.User.Id) return Res.V2Fail<EditCardResult, EditCardError>(default, "Only the author can edit a card.");
                var error = Check(b.Title, b.Description, b.Fields?.Select(f => f.Content));
                if (error != null) return Res.V2Fail<EditCardResult, EditCardError>(default, error);
                if (b.TabID > 0) c.TabId = q.S.TabOf(q.User, b.TabID).Id;
                if (b.Shared != null) c.Shared = b.Shared.Value;
                c.Title = b.Title.Trim();
                c.Description = b.Description;
                if (b.Fields != null)
                    c.Fields = b.Fields.Select(f => new InfoLibraryField
                    {
                        ItemID = f.ItemID != null && c.Fields.Any(x => x.ItemID == f.ItemID) ? f.ItemID.Value : q.S.NextId(), CardID = c.Id, Content = f.Content, Type = f.Type
                    }).ToList();
                c.Updated = q.S.Now;
                c.Viewed[q.User.Id] = q.S.Now;
                return Res.V2<EditCardResult>();
            });
            r.Post("/api/InfoLibrary/DeleteCard", q =>
            {
                var c = q.S.CardOf(q.User, q.Body<DeleteCardRequest>().CardID);
                if (c.UserId != q.User.Id) return Res.V2Fail<DeleteCardResult, DeleteCardError>(default, "Only the author can delete a card.");
                q.S.Cards.Remove(c.Id);
                return Res.V2<DeleteCardResult>();
            });
            r.Post("/api/InfoLibrary/ViewCard", q =>
            {
                var c = q.S.CardOf(q.User, q.Body<ViewCardRequest>().CardID);
                c.Viewed[q.User.Id] = q.S.Now;
                return Res.V2<ViewCardResult>(x => x.Value = q.S.ToCard(c, q.User));
            });
        }

        static string Check(string title, string description, IEnumerable<string> fields)
        {
            if (string.IsNullOrWhiteSpace(title) || title.Length > 75) return "A card title of up to 75 characters is required.";
            if (description != null && description.Length > 500) return "Card description cannot exceed 500 characters.";
            if (fields != null && fields.Any(f => f != null && f.Length > 75)) return "Field content cannot exceed 75 characters.";
            return null;
        }
    }
}
