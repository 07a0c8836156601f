// Stand-in for the marketplace's browse API: users, collections and NFT lists computed from the store.
using System.Globalization;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;

namespace StubServer.Api
{
    public static class BrowseApi
    {
        private const int GridPageSize = 20;

        public static void MapBrowseApi(this WebApplication app)
        {
            // Page size 50 as the page expects; the setting UsersPageSize changes it (tests of "Load More").
            app.MapPost("api/users", (UserGridSearchModel search, string? sort, int? count, Store store, IConfiguration config) =>
            {
                var pageSize = config.GetValue("UsersPageSize", 50);
                var users = store.Users.AsEnumerable();
                if (!string.IsNullOrWhiteSpace(search.Username))
                {
                    users = users.Where(u => u.UserName.Contains(search.Username.Trim(), StringComparison.OrdinalIgnoreCase)
                        || u.DisplayName.Contains(search.Username.Trim(), StringComparison.OrdinalIgnoreCase));
                }
                if (search.IsExclusiveOnly)
                {
                    users = users.Where(u => u.IsFeatured);
                }
                users = (sort ?? "").Trim() switch
                {
                    "Views desc" => users.OrderByDescending(u => u.Views),
                    "Favorites desc" => users.OrderByDescending(u => u.Favorites),
                    _ => users.OrderByDescending(u => u.JoinDate)
                };
                var list = users.ToList();
                return new GridResultModel<UserGridModel>
                {
                    Total = list.Count,
                    Items = list.Skip(count ?? 0).Take(pageSize).Select(u => new UserGridModel
                    {
                        UserName = u.UserName,
                        DisplayName = u.DisplayName,
                        Avatar = u.Avatar,
                        CoverPhoto = u.Cover,
                        IsVerifiedArtist = u.IsVerified
                    }).ToList()
                };
            });

            app.MapGet("api/users/detail/{username}", (string username, Store store) =>
            {
                var u = store.User(username);
                if (u == null)
                {
                    return Results.NotFound();
                }
                return Results.Ok(new UserDetailModel
                {
                    UserName = u.UserName,
                    DisplayName = u.DisplayName,
                    Description = u.Description,
                    DescriptionSocial = u.Description.Replace("\n", " "),
                    DescriptionHtml = Store.Html(u.Description),
                    CoverPhoto = u.Cover,
                    Avatar = u.Avatar,
                    WalletAddress = u.Wallets.FirstOrDefault()?.Address ?? "",
                    JoinDate = u.JoinDate.ToString("MMMM yyyy", CultureInfo.InvariantCulture),
                    SocialTwitter = u.SocialTwitter ?? "",
                    SocialInstagram = u.SocialInstagram ?? "",
                    SocialFacebook = u.SocialFacebook ?? "",
                    SocialMedium = u.SocialMedium ?? "",
                    SocialTelegram = u.SocialTelegram ?? "",
                    SocialDiscord = u.SocialDiscord ?? "",
                    Website = u.Website ?? "",
                    IsVerifiedArtist = u.IsVerified
                });
            });

            app.MapGet("api/nftcollections/detail", (string? name, HttpContext context, Store store) =>
            {
                var c = store.CollectionByUrl(name);
                if (c == null)
                {
                    return Results.NotFound();
                }
                var caller = context.Caller();
                var owner = store.User(c.Owner);
                var nfts = store.Nfts.Where(n => n.CollectionId == c.Id).ToList();
                var guids = nfts.Select(n => n.Guid).ToHashSet();
                var prices = store.Listings.Where(l => guids.Contains(l.NftGuid) && l.IsFixedPrice).Select(l => l.UnitPrice).ToList();
                return Results.Ok(new NftCollectionDetailModel
                {
                    Guid = c.Guid,
                    Url = c.Url,
                    Name = c.Name,
                    Description = c.Description,
                    DescriptionSocial = c.Description.Replace("\n", " "),
                    DescriptionHtml = Store.Html(c.Description),
                    CoverImageUrl = c.Cover,
                    CollectionAvatar = c.Avatar,
                    OwnerUserName = c.Owner,
                    OwnerAvatar = owner?.Avatar ?? "",
                    OwnerDisplayName = owner?.DisplayName ?? "",
                    OwnerDescriptionHtml = Store.Html(owner?.Description),
                    Website = c.Website ?? "",
                    SocialTwitter = c.SocialTwitter ?? "",
                    SocialInstagram = c.SocialInstagram ?? "",
                    SocialFacebook = c.SocialFacebook ?? "",
                    SocialMedium = c.SocialMedium ?? "",
                    SocialTelegram = c.SocialTelegram ?? "",
                    SocialDiscord = c.SocialDiscord ?? "",
                    Chain = c.IsMultiChain ? null : c.Chain,
                    IsMultiChain = c.IsMultiChain,
                    IsVerified = c.IsVerified,
                    IsVerifiedArtist = owner?.IsVerified ?? false,
                    IsFeatured = c.IsFeatured,
                    IsExclusive = c.IsFeatured,
                    IsOwner = caller != null && caller == c.Owner,
                    IsFavorited = store.IsFavorite(c.Guid, caller),
                    Favorites = store.FavoriteCount(c.Guid),
                    TotalItems = nfts.Count,
                    OwnerCount = nfts.SelectMany(n => n.Holders.Keys).Distinct().Count(),
                    Floor = prices.Any() ? prices.Min() : null,
                    Volume = store.Activity.Where(a => a.Event == NftEventType.Sale && guids.Contains(a.NftGuid)).Sum(a => a.Price),
                    Tags = c.Tags.ToList()
                });
            });

            app.MapGet("api/nftcollections/activity/{guid}", (string guid, Store store) =>
            {
                var c = store.CollectionByGuid(guid);
                if (c == null)
                {
                    return Results.NotFound();
                }
                var rows = from a in store.Activity
                           join n in store.Nfts.Where(n => n.CollectionId == c.Id) on a.NftGuid equals n.Guid
                           orderby a.Date descending
                           select new NftCollectionActivityModel
                           {
                               Event = a.Event,
                               CurrencyIcon = Store.CurrencyIcon(n.Chain),
                               NftGuid = n.Guid,
                               NftImage = n.MediaUrlPreview != "" ? n.MediaUrlPreview : n.MediaUrl,
                               NftName = n.Name,
                               PriceChain = a.Price,
                               PriceUsdFormat = a.Price > 0 ? Store.UsdFormat(a.Price * Store.UsdRate(n.Chain)) : "",
                               FromUserName = a.FromUser ?? "",
                               FromAddress = a.FromAddress ?? store.AddressOf(a.FromUser, n.Chain) ?? "",
                               ToUserName = a.ToUser ?? "",
                               ToAddress = a.ToAddress ?? store.AddressOf(a.ToUser, n.Chain) ?? "",
                               Date = DateTime.SpecifyKind(a.Date.ToUniversalTime(), DateTimeKind.Utc)
                           };
                return Results.Ok(rows.ToList());
            });

            app.MapGet("api/nftitems/grid", (string? type, string? username, string? category, string? collection, string? chain, int? count,
                HttpContext context, Store store) =>
            {
                if (!Enum.TryParse<PrivezoNftItemsType>(type, true, out var itemsType))
                {
                    itemsType = PrivezoNftItemsType.Marketplace;
                }
                var caller = context.Caller();
                if (caller == null && itemsType is PrivezoNftItemsType.Created or PrivezoNftItemsType.ForSale or PrivezoNftItemsType.Collected)
                {
                    return Results.Unauthorized();
                }
                var user = itemsType is PrivezoNftItemsType.Created or PrivezoNftItemsType.ForSale or PrivezoNftItemsType.Collected ? caller : store.User(username)?.UserName;

                var nfts = store.Nfts.AsEnumerable();
                switch (itemsType)
                {
                    case PrivezoNftItemsType.Marketplace:
                        if (!string.IsNullOrWhiteSpace(category))
                        {
                            nfts = Enum.TryParse<NftItemCategory>(category, true, out var cat) ? nfts.Where(n => n.Category == cat) : Enumerable.Empty<NftRec>();
                        }
                        break;
                    case PrivezoNftItemsType.Collection:
                        // the collection's url, or its display name
                        var coll = store.CollectionByUrl(collection)
                            ?? store.Collections.FirstOrDefault(c => c.Name.Equals(collection, StringComparison.OrdinalIgnoreCase));
                        nfts = coll == null ? Enumerable.Empty<NftRec>() : nfts.Where(n => n.CollectionId == coll.Id);
                        if (!string.IsNullOrWhiteSpace(chain) && Enum.TryParse<Blockchain>(chain, true, out var ch))
                        {
                            nfts = nfts.Where(n => n.Chain == ch);
                        }
                        break;
                    case PrivezoNftItemsType.Created:
                    case PrivezoNftItemsType.UserCreated:
                        nfts = nfts.Where(n => n.Creator == user);
                        break;
                    case PrivezoNftItemsType.ForSale:
                    case PrivezoNftItemsType.UserForSale:
                        nfts = nfts.Where(n => store.ListedBy(n.Guid, user) > 0);
                        break;
                    case PrivezoNftItemsType.Collected:
                    case PrivezoNftItemsType.UserCollected:
                        nfts = nfts.Where(n => n.OwnedBy(user) > 0);
                        break;
                    case PrivezoNftItemsType.UserFavorited:
                        nfts = nfts.Where(n => store.IsFavorite(n.Guid, user));
                        break;
                }

                var list = nfts.ToList();
                return Results.Ok(new GridResultModel<NftGridItemModel>
                {
                    Total = list.Count,
                    Items = list.Skip(count ?? 0).Take(GridPageSize).Select(n =>
                    {
                        var c = store.Collection(n.CollectionId);
                        var cheapest = store.ListingsOf(n.Guid).FirstOrDefault(l => l.IsFixedPrice);
                        return new NftGridItemModel
                        {
                            Guid = n.Guid,
                            Name = n.Name,
                            MediaUrl = n.MediaUrlPreview != "" ? n.MediaUrlPreview : n.MediaUrl,
                            AltText = n.AltText,
                            Chain = n.Chain,
                            CollectionName = c?.Name ?? "",
                            CollectionUrl = c?.Url ?? "",
                            CreatorName = n.Creator,
                            PriceFormat = cheapest == null ? "" : PriceText(cheapest.UnitPrice, n.Chain),
                            IsForSale = store.ListingsOf(n.Guid).Any(),
                            Favorites = store.FavoriteCount(n.Guid)
                        };
                    }).ToList()
                });
            });

            app.MapGet("api/nftcollections/grid", (string? type, string? username, int? count, HttpContext context, Store store) =>
            {
                var caller = context.Caller();
                var collections = store.Collections.AsEnumerable();
                if ("Created".Equals(type, StringComparison.OrdinalIgnoreCase))
                {
                    if (caller == null)
                    {
                        return Results.Unauthorized();
                    }
                    collections = collections.Where(c => c.Owner == caller);
                }
                else if ("UserCreated".Equals(type, StringComparison.OrdinalIgnoreCase))
                {
                    var user = store.User(username)?.UserName;
                    collections = collections.Where(c => c.Owner == user);
                }
                var list = collections.OrderByDescending(c => c.Created).ToList();
                return Results.Ok(new GridResultModel<NftCollectionGridModel>
                {
                    Total = list.Count,
                    Items = list.Skip(count ?? 0).Take(GridPageSize).Select(c => new NftCollectionGridModel
                    {
                        Url = c.Url,
                        Name = c.Name,
                        CoverImageUrl = c.Cover,
                        CollectionAvatar = c.Avatar,
                        OwnerUserName = c.Owner,
                        TotalItems = store.Nfts.Count(n => n.CollectionId == c.Id),
                        Chain = c.IsMultiChain ? null : c.Chain
                    }).ToList()
                });
            });
        }

        public static string PriceText(decimal price, Blockchain chain) =>
            price.ToString("0.######", CultureInfo.InvariantCulture) + " " + Store.CurrencyCode(chain);
    }
}
