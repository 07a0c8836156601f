// Stand-in for the marketplace's create/edit API: collections, NFT edits and listings saved in the store; the Stellar
// sale authorisation is a plain computed transaction text.
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;
using LanvaTix.Customer.Web.Shared.Models.Create;
using LanvaTix.Customer.Web.Shared.Models.Create.CreateSingleModel;

namespace StubServer.Api
{
    public static class CreateApi
    {
        private const decimal ServiceFeePercentage = 2.5m;

        public static void MapCreateApi(this WebApplication app)
        {
            var collections = app.MapGroup("api/nftcollections").RequireAuthorization();
            var items = app.MapGroup("api/nftitems").RequireAuthorization();

            // A slug no collection uses, or the slug of the collection the caller is editing: the check carries no id, but
            // the browser's Referer is the edit page, /edit/collection/{url}.
            collections.MapGet("isurlavailable", (string? url, HttpContext context, Store store) =>
            {
                var c = store.CollectionByUrl(url);
                var referer = context.Request.GetTypedHeaders().Referer;
                var isEditing = c != null && c.Owner == context.Caller() && referer != null
                    && Uri.UnescapeDataString(referer.AbsolutePath).Equals("/edit/collection/" + c.Url, StringComparison.OrdinalIgnoreCase);
                return new SingleResultModel { IsSuccess = true, SingleBool = IsSlug(url) && (c == null || isEditing) };
            });

            collections.MapPost("save", (CreateCollectionModel model, HttpContext context, Store store) =>
            {
                var caller = context.Caller()!;
                lock (store.Gate)
                {
                    var s3 = model.Step3;
                    if (!IsValid(s3) || !IsSlug(s3.CollectionUrl) || store.CollectionByUrl(s3.CollectionUrl) != null
                        || !HasFile(store, s3.CoverArtBlobName) || !HasFile(store, s3.AvatarBlobName))
                    {
                        return new CollectionSaveResultModel { IsSuccess = false };
                    }
                    var multi = model.Step1.IsMultiChain == true;
                    var c = new CollectionRec
                    {
                        Id = store.Collections.Select(x => x.Id).DefaultIfEmpty().Max() + 1,
                        Guid = Guid.NewGuid().ToString(),
                        Owner = caller,
                        Chain = multi ? Blockchain.MultiChain : model.Step1.Blockchain,
                        IsMultiChain = multi,
                        Created = DateTime.UtcNow
                    };
                    Apply(c, s3);
                    store.Collections.Add(c);
                    return new CollectionSaveResultModel { IsSuccess = true };
                }
            });

            collections.MapGet("getedit/{url}", (string url, HttpContext context, Store store) =>
            {
                var c = store.CollectionByUrl(url);
                if (c == null || c.Owner != context.Caller())
                {
                    return Results.NotFound();
                }
                return Results.Ok(new CreateCollectionModel
                {
                    CurrentStep = 3,
                    Step1 = new CreateCollectionStep1Model { Blockchain = c.Chain, IsMultiChain = c.IsMultiChain },
                    Step3 = new CreateCollectionStep3Model
                    {
                        Name = c.Name,
                        Description = c.Description,
                        CollectionUrl = c.Url,
                        CollectionUrlToCheck = c.Url,
                        IsUrlAvailable = true,
                        CoverArtUrl = c.Cover,
                        CoverArtBlobName = BlobName(c.Cover),
                        AvatarUrl = c.Avatar,
                        AvatarBlobName = BlobName(c.Avatar),
                        SocialTwitter = c.SocialTwitter,
                        SocialInstagram = c.SocialInstagram,
                        SocialFacebook = c.SocialFacebook,
                        SocialMedium = c.SocialMedium,
                        SocialDiscord = c.SocialDiscord,
                        Website = c.Website,
                        Tags = c.Tags.ToList()
                    },
                    IsCanDelete = !store.Nfts.Any(n => n.CollectionId == c.Id),
                    OriginalUrl = c.Url
                });
            });

            collections.MapPost("saveedit", (CreateCollectionModel model, HttpContext context, Store store) =>
            {
                lock (store.Gate)
                {
                    var c = store.CollectionByUrl(model.OriginalUrl);
                    var s3 = model.Step3;
                    var other = store.CollectionByUrl(s3.CollectionUrl);
                    if (c == null || c.Owner != context.Caller() || !IsValid(s3) || !IsSlug(s3.CollectionUrl) || (other != null && other != c)
                        || !HasFile(store, s3.CoverArtBlobName) || !HasFile(store, s3.AvatarBlobName))
                    {
                        return new CollectionSaveResultModel { IsSuccess = false };
                    }
                    Apply(c, s3);
                    return new CollectionSaveResultModel { IsSuccess = true };
                }
            });

            // Refused while the collection holds NFTs. The body (if any) is not read.
            collections.MapPost("delete/{url}", (string url, HttpContext context, Store store) =>
            {
                lock (store.Gate)
                {
                    var c = store.CollectionByUrl(url);
                    if (c == null || c.Owner != context.Caller() || store.Nfts.Any(n => n.CollectionId == c.Id))
                    {
                        return new CollectionSaveResultModel { IsSuccess = false };
                    }
                    store.Collections.Remove(c);
                    store.Favorites.RemoveAll(f => f.TargetGuid == c.Guid);
                    return new CollectionSaveResultModel { IsSuccess = true };
                }
            });

            // The caller's collections that take NFTs of that chain, multi-chain ones included.
            collections.MapGet("mypick/{chain:int}", (int chain, HttpContext context, Store store) =>
                store.Collections.Where(c => c.Owner == context.Caller() && c.Accepts((Blockchain)chain))
                    .Select(c => new NftCollectionPickerModel { Id = c.Id, Name = c.Name }).ToList());

            items.MapGet("getedit/{guid}", (string guid, HttpContext context, Store store) =>
            {
                var caller = context.Caller();
                var nft = store.Nft(guid);
                if (nft == null || nft.Creator != caller)
                {
                    return Results.NotFound();
                }
                return Results.Ok(new EditSingleModel
                {
                    Guid = nft.Guid,
                    NftName = nft.Name,
                    CollectionName = store.Collection(nft.CollectionId)?.Name ?? "",
                    CollectionId = nft.CollectionId,
                    Blockchain = nft.Chain,
                    IsLataMinting = nft.Chain == Blockchain.Mintme,
                    IsCanBurn = NftApi.CanBurn(store, nft, caller) > 0,
                    NftAltText = nft.AltText,
                    NftExternalLink = nft.ExternalLink,
                    NftTags = nft.Tags.ToList()
                });
            });

            // The page takes any answer as success, so a refusal is a 400.
            items.MapPost("saveedit", (EditSingleModel model, HttpContext context, Store store) =>
            {
                var caller = context.Caller();
                lock (store.Gate)
                {
                    var nft = store.Nft(model.Guid);
                    if (nft == null || nft.Creator != caller)
                    {
                        return Results.NotFound();
                    }
                    var target = store.Collection(model.CollectionId);
                    if (!IsValid(model) || target == null || target.Owner != caller || !target.Accepts(nft.Chain))
                    {
                        return Results.BadRequest(new NftSaveResultModel { IsSuccess = false, NftGuiId = nft.Guid });
                    }
                    nft.AltText = model.NftAltText ?? "";
                    nft.ExternalLink = model.NftExternalLink ?? "";
                    nft.Tags = model.NftTags.Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => t.Trim()).Distinct().Take(20).ToList();
                    nft.CollectionId = target.Id;
                    return Results.Ok(new NftSaveResultModel { IsSuccess = true, NftGuiId = nft.Guid });
                }
            });

            items.MapGet("minidetail/{guid}", (string guid, Store store) =>
            {
                var nft = store.Nft(guid);
                return nft == null
                    ? Results.NotFound()
                    : Results.Ok(new NftMiniDetailModel { Chain = nft.Chain, ContractAddress = nft.ContractAddress, TokenId = nft.TokenId, IsMintProcessing = !nft.IsMinted });
            });

            items.MapGet("geteditlisting/{guid}", (string guid, HttpContext context, Store store) =>
            {
                var caller = context.Caller();
                var nft = store.Nft(guid);
                if (nft == null || nft.OwnedBy(caller) == 0)
                {
                    return Results.NotFound();
                }
                var listing = store.ListingsOf(nft.Guid).FirstOrDefault(l => l.Seller == caller);
                var quantity = listing?.Quantity ?? 1;
                return Results.Ok(new Step5ListingModel
                {
                    NftGuid = nft.Guid,
                    NftName = nft.Name,
                    CollectionName = store.Collection(nft.CollectionId)?.Name ?? "",
                    Blockchain = nft.Chain,
                    IsMinted = nft.IsMinted,
                    IsCreator = nft.Creator == caller,
                    IsForSale = listing != null,
                    IsForSaleOriginal = listing != null,
                    IsHasSale = listing?.Sold > 0,
                    NumberOwned = nft.OwnedBy(caller),
                    NumberToBeSold = quantity,
                    NumberToBeSoldOriginal = quantity,
                    IsSaleFixedPrice = listing?.IsFixedPrice ?? true,
                    FixedPrice = listing?.UnitPrice,
                    IsSaleOffers = listing?.IsSaleOffers ?? false,
                    OfferReservePrice = listing?.ReservePrice,
                    CurrencyFormat = Store.CurrencyCode(nft.Chain),
                    IsSpecifyListingDates = listing?.Start != null,
                    DurationStart = Utc(listing?.Start),
                    DurationEnd = Utc(listing?.End),
                    IsReservedForBuyer = listing?.ReservedBuyers.Any() ?? false,
                    ReservedForBuyers = listing?.ReservedBuyers.Select(a => new Wallet { Address = a }).ToList() ?? new List<Wallet>(),
                    ServiceFeePercentage = ServiceFeePercentage,
                    Royalties = nft.Royalties
                });
            });

            // The Stellar transaction that puts N units in claimable balances for the marketplace (list) or takes them back (delist).
            items.MapGet("stellarsaleauth/{guid}/{count:int}/{isForSale:bool}", (string guid, int count, bool isForSale, HttpContext context, Store store) =>
            {
                var caller = context.Caller();
                var nft = store.Nft(guid);
                if (nft == null || nft.OwnedBy(caller) == 0)
                {
                    return Results.NotFound();
                }
                if (nft.Chain != Blockchain.Stellar)
                {
                    return Results.Ok(new NftListingStellarClaimableResultModel { IsSuccess = true });
                }
                var address = store.AddressOf(caller, Blockchain.Stellar);
                if (address == null || (isForSale && (count < 1 || count > nft.OwnedBy(caller))))
                {
                    return Results.Ok(new NftListingStellarClaimableResultModel { IsSuccess = false });
                }
                var listed = store.ListedBy(nft.Guid, caller);
                var transaction = Store.StellarTransaction(isForSale ? "create-claimable" : "reclaim-claimable", nft, address, isForSale ? count : listed);
                lock (store.Gate)
                {
                    store.SaleAuths[Store.SaleAuthKey(caller, nft.Guid, isForSale, count)] = transaction;
                }
                return Results.Ok(new NftListingStellarClaimableResultModel { IsSuccess = true, TransactionForSignHash = transaction });
            });

            items.MapPost("saveeditlisting", (Step5ListingModel model, HttpContext context, Store store) =>
            {
                var caller = context.Caller()!;
                lock (store.Gate)
                {
                    var nft = store.Nft(model.NftGuid);
                    var owned = nft?.OwnedBy(caller) ?? 0;
                    if (nft == null || owned == 0)
                    {
                        return Results.NotFound();
                    }
                    var listing = store.ListingsOf(nft.Guid).FirstOrDefault(l => l.Seller == caller);

                    // On a minted Stellar NFT a change of what is held for sale needs the transaction stellarsaleauth gave for
                    // that change, submitted signed by one of the caller's Stellar addresses.
                    var changesChain = model.IsForSale != (listing != null) || (model.IsForSale && model.NumberToBeSold != (listing?.Quantity ?? 0));
                    if (nft.Chain == Blockchain.Stellar && nft.IsMinted && changesChain
                        && (!store.SaleAuths.Remove(Store.SaleAuthKey(caller, nft.Guid, model.IsForSale, model.NumberToBeSold), out var transaction)
                            || !store.User(caller)!.Wallets.Any(w => w.Chain == Blockchain.Stellar && Store.StellarHash(transaction, w.Address) == model.StellarClaimableTransaction)))
                    {
                        return Results.Ok(new NftListingResultModel { IsSuccess = false });
                    }

                    if (!model.IsForSale)
                    {
                        store.Listings.RemoveAll(l => l.NftGuid == nft.Guid && l.Seller == caller);
                        return Results.Ok(new NftListingResultModel { IsSuccess = true });
                    }

                    var fixedPrice = model.IsSaleFixedPrice == true;
                    var offers = model.IsSaleOffers == true;
                    var quantity = model.IsHasSale && listing != null ? listing.Quantity : model.NumberToBeSold;
                    if (quantity < 1 || quantity > owned || (!fixedPrice && !offers) || (fixedPrice && (model.FixedPrice ?? 0) <= 0))
                    {
                        return Results.Ok(new NftListingResultModel { IsSuccess = false });
                    }

                    var isNew = listing == null;
                    listing ??= new ListingRec { Guid = Guid.NewGuid().ToString(), NftGuid = nft.Guid, Seller = caller };
                    var priceChanged = listing.UnitPrice != (model.FixedPrice ?? 0);
                    listing.Quantity = quantity;
                    listing.IsFixedPrice = fixedPrice;
                    listing.UnitPrice = fixedPrice ? model.FixedPrice!.Value : 0;
                    listing.IsSaleOffers = offers;
                    listing.ReservePrice = offers ? model.OfferReservePrice : null;
                    listing.Start = model.IsSpecifyListingDates ? model.DurationStart?.ToUniversalTime() : null;
                    listing.End = model.IsSpecifyListingDates ? model.DurationEnd?.ToUniversalTime() : null;
                    listing.ReservedBuyers = model.IsReservedForBuyer && model.ReservedForBuyers != null
                        ? model.ReservedForBuyers.Where(w => !string.IsNullOrWhiteSpace(w.Address)).Select(w => w.Address!.Trim()).ToList()
                        : new List<string>();
                    if (isNew)
                    {
                        store.Listings.Add(listing);
                    }
                    if (isNew || priceChanged)
                    {
                        store.Activity.Add(new ActivityRec { NftGuid = nft.Guid, Event = NftEventType.List, Price = listing.UnitPrice, FromUser = caller, Date = DateTime.UtcNow });
                    }
                    return Results.Ok(new NftListingResultModel { IsSuccess = true });
                }
            });

            // Only a caller who holds every copy can delete the NFT.
            items.MapPost("delete/{guid}", (string guid, HttpContext context, Store store) =>
            {
                var caller = context.Caller();
                lock (store.Gate)
                {
                    var nft = store.Nft(guid);
                    if (nft == null)
                    {
                        return Results.NotFound();
                    }
                    if (nft.OwnedBy(caller) == 0 || nft.OwnedBy(caller) != nft.Supply)
                    {
                        return Results.Ok(new NftSaveResultModel { IsSuccess = false, NftGuiId = nft.Guid });
                    }
                    store.RemoveNft(nft);
                    return Results.Ok(new NftSaveResultModel { IsSuccess = true, NftGuiId = nft.Guid });
                }
            });
        }

        private static bool IsValid(object model) => Validator.TryValidateObject(model, new ValidationContext(model), null, true);

        private static bool IsSlug(string? url) => !string.IsNullOrWhiteSpace(url) && Regex.IsMatch(url, "^[A-Za-z0-9-]+$");

        private static bool HasFile(Store store, string? name) => store.Files.Any(f => f.Name == name);

        private static string BlobName(string url) => url.StartsWith("/api/files/") ? url.Substring("/api/files/".Length) : url;

        private static DateTime? Utc(DateTime? date) => date.HasValue ? DateTime.SpecifyKind(date.Value, DateTimeKind.Utc) : null;

        private static void Apply(CollectionRec c, CreateCollectionStep3Model s3)
        {
            c.Name = s3.Name!.Trim();
            c.Description = s3.Description ?? "";
            c.Url = s3.CollectionUrl!.Trim();
            c.Cover = Store.FileUrl(s3.CoverArtBlobName!);
            c.Avatar = Store.FileUrl(s3.AvatarBlobName!);
            c.SocialTwitter = s3.SocialTwitter;
            c.SocialInstagram = s3.SocialInstagram;
            c.SocialFacebook = s3.SocialFacebook;
            c.SocialMedium = s3.SocialMedium;
            c.SocialDiscord = s3.SocialDiscord;
            c.Website = s3.Website;
            c.Tags = s3.Tags.Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => t.Trim()).Distinct().Take(20).ToList();
        }
    }
}
