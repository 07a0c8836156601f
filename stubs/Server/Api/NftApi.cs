// Stand-in for the marketplace's NFT API and the chains behind it: detail with per-caller flags, activity, favorites,
// burn (the transaction to sign is a plain computed text), checkout and offers, all from the store.
using System.Text.Json;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;

namespace StubServer.Api
{
    public static class NftApi
    {
        public static void MapNftApi(this WebApplication app)
        {
            app.MapGet("api/nftitems/detail", (string? id, HttpContext context, Store store, IConfiguration config) =>
                Detail(store.Nft(id), context.Caller(), store, config));

            app.MapGet("api/nftitems/detail/{chain}/{contract}/{tokenId}", (string chain, string contract, string tokenId,
                HttpContext context, Store store, IConfiguration config) =>
            {
                if (!Enum.TryParse<Blockchain>(chain, true, out var ch))
                {
                    return Results.NotFound();
                }
                var tokens = store.Nfts.Where(n => n.Chain == ch && n.ContractAddress.Equals(contract, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(n => n.TokenId.Length).ThenBy(n => n.TokenId).ToList();
                // "0|0" stands for a page URL without a token id: the contract's first token.
                var nft = tokenId == "0|0" ? tokens.FirstOrDefault() : tokens.FirstOrDefault(n => n.TokenId == tokenId);
                return Detail(nft, context.Caller(), store, config);
            });

            app.MapGet("api/nftitems/activity/{guid}", (string guid, Store store) =>
            {
                var nft = store.Nft(guid);
                if (nft == null)
                {
                    return Results.NotFound();
                }
                return Results.Ok(store.Activity.Where(a => a.NftGuid == nft.Guid).OrderByDescending(a => a.Date).Select(a => new NftActivityModel
                {
                    Event = a.Event,
                    CurrencyIcon = Store.CurrencyIcon(nft.Chain),
                    PriceChain = a.Price,
                    PriceUsdFormat = a.Price > 0 ? Store.UsdFormat(a.Price * Store.UsdRate(nft.Chain)) : "",
                    FromUserName = a.FromUser ?? "",
                    FromAddress = a.FromAddress ?? store.AddressOf(a.FromUser, nft.Chain) ?? "",
                    ToUserName = a.ToUser ?? "",
                    ToAddress = a.ToAddress ?? store.AddressOf(a.ToUser, nft.Chain) ?? "",
                    Date = DateTime.SpecifyKind(a.Date.ToUniversalTime(), DateTimeKind.Utc)
                }).ToList());
            });

            // Toggles the caller's favorite on an NFT or on a collection.
            app.MapPost("api/nftitems/addfav", (string? id, HttpContext context, Store store) =>
            {
                var caller = context.Caller()!;
                var guid = store.Nft(id)?.Guid ?? store.CollectionByGuid(id)?.Guid;
                if (guid == null)
                {
                    return Results.NotFound();
                }
                lock (store.Gate)
                {
                    var fav = store.Favorites.FirstOrDefault(f => f.UserName == caller && f.TargetGuid == guid);
                    if (fav == null)
                    {
                        store.Favorites.Add(new FavoriteRec { UserName = caller, TargetGuid = guid });
                    }
                    else
                    {
                        store.Favorites.Remove(fav);
                    }
                }
                return Results.Ok(new ActionResultModel { IsSuccess = true });
            }).RequireAuthorization();

            app.MapPost("api/nftitems/burnrequest/{guid}/{count:int}", (string guid, int count, HttpContext context, Store store) =>
            {
                var caller = context.Caller();
                var nft = store.Nft(guid);
                if (nft == null)
                {
                    return Results.NotFound();
                }
                var address = store.AddressOf(caller, nft.Chain);
                if (count < 1 || count > CanBurn(store, nft, caller) || address == null || nft.Chain is Blockchain.Mintme or Blockchain.MultiChain)
                {
                    return Results.Ok(new BurnRequestClientModel { IsSuccess = false });
                }
                return Results.Ok(new BurnRequestClientModel
                {
                    IsSuccess = true,
                    TransactionHash = nft.Chain == Blockchain.Stellar
                        ? Store.StellarTransaction("burn", nft, address, count)
                        : Store.EvmBurnCalldata(address, nft.TokenId, count),
                    FromWalletAddress = address,
                    ChainId = Store.EvmChainId(nft.Chain)
                });
            }).RequireAuthorization();

            app.MapPost("api/nftitems/burn/{guid}/{count:int}", (string guid, int count, HttpContext context, Store store) =>
            {
                var caller = context.Caller()!;
                lock (store.Gate)
                {
                    var nft = store.Nft(guid);
                    if (nft == null)
                    {
                        return Results.NotFound();
                    }
                    if (count < 1 || count > CanBurn(store, nft, caller))
                    {
                        return Results.Ok(new NftSaveResultModel { IsSuccess = false, NftGuiId = nft.Guid });
                    }
                    nft.Holders[caller] -= count;
                    if (nft.Holders[caller] == 0)
                    {
                        nft.Holders.Remove(caller);
                    }
                    store.Activity.Add(new ActivityRec
                    {
                        NftGuid = nft.Guid,
                        Event = NftEventType.Transfer,
                        FromUser = caller,
                        ToAddress = Store.BurnAddress(nft.Chain),
                        Date = DateTime.UtcNow
                    });
                    if (nft.Supply == 0)
                    {
                        store.RemoveNft(nft);
                    }
                    return Results.Ok(new NftSaveResultModel { IsSuccess = true, NftGuiId = nft.Guid });
                }
            }).RequireAuthorization();

            app.MapGet("api/nftitems/listing/{listingGuid}", (string listingGuid, HttpContext context, Store store) =>
            {
                var listing = store.Listings.FirstOrDefault(l => l.Guid.Equals(listingGuid, StringComparison.OrdinalIgnoreCase));
                var nft = store.Nft(listing?.NftGuid);
                if (listing == null || nft == null)
                {
                    return Results.NotFound();
                }
                return Results.Ok(new NftListingCheckoutModel
                {
                    ListingGuid = listing.Guid,
                    NftGuid = nft.Guid,
                    NftName = nft.Name,
                    MediaUrl = nft.MediaUrlPreview != "" ? nft.MediaUrlPreview : nft.MediaUrl,
                    Chain = nft.Chain,
                    CurrencyIcon = Store.CurrencyIcon(nft.Chain),
                    CurrencyCode = Store.CurrencyCode(nft.Chain),
                    UnitPriceCrypto = listing.UnitPrice,
                    UnitPriceUsdFormat = Store.UsdFormat(listing.UnitPrice * Store.UsdRate(nft.Chain)),
                    Quantity = listing.Quantity,
                    IsCanBuy = CanBuy(store, listing, nft, context.Caller())
                });
            });

            app.MapPost("api/nftitems/buy/{listingGuid}/{quantity:int}", (string listingGuid, int quantity, HttpContext context, Store store) =>
            {
                var caller = context.Caller()!;
                lock (store.Gate)
                {
                    var listing = store.Listings.FirstOrDefault(l => l.Guid.Equals(listingGuid, StringComparison.OrdinalIgnoreCase));
                    var nft = store.Nft(listing?.NftGuid);
                    if (listing == null || nft == null)
                    {
                        return Results.NotFound();
                    }
                    if (quantity < 1 || quantity > listing.Quantity || !CanBuy(store, listing, nft, caller) || nft.OwnedBy(listing.Seller) < quantity)
                    {
                        return Results.Ok(new ActionResultModel { IsSuccess = false });
                    }
                    nft.Holders[listing.Seller] -= quantity;
                    if (nft.Holders[listing.Seller] == 0)
                    {
                        nft.Holders.Remove(listing.Seller);
                    }
                    nft.Holders[caller] = nft.OwnedBy(caller) + quantity;
                    listing.Quantity -= quantity;
                    listing.Sold += quantity;
                    if (listing.Quantity == 0)
                    {
                        store.Listings.Remove(listing);
                    }
                    store.Activity.Add(new ActivityRec
                    {
                        NftGuid = nft.Guid,
                        Event = NftEventType.Sale,
                        Price = listing.UnitPrice,
                        FromUser = listing.Seller,
                        ToUser = caller,
                        Date = DateTime.UtcNow
                    });
                    return Results.Ok(new ActionResultModel { IsSuccess = true });
                }
            }).RequireAuthorization();

            app.MapPost("api/nftitems/offer/{guid}", (string guid, NftOfferModel offer, HttpContext context, Store store) =>
            {
                var caller = context.Caller()!;
                lock (store.Gate)
                {
                    var nft = store.Nft(guid);
                    if (nft == null)
                    {
                        return Results.NotFound();
                    }
                    // The offer goes to the listing the NFT page shows the caller: it must take offers, at its reserve or above.
                    var listing = store.ListingsOf(nft.Guid).FirstOrDefault(l => l.Seller != caller);
                    if (offer.Amount <= 0 || listing == null || !listing.IsSaleOffers || offer.Amount < (listing.ReservePrice ?? 0))
                    {
                        return Results.Ok(new ActionResultModel { IsSuccess = false });
                    }
                    var now = DateTime.UtcNow;
                    store.Offers.Add(new OfferRec { NftGuid = nft.Guid, UserName = caller, Amount = offer.Amount, Date = now });
                    store.Activity.Add(new ActivityRec { NftGuid = nft.Guid, Event = NftEventType.Offer, Price = offer.Amount, FromUser = caller, Date = now });
                    return Results.Ok(new ActionResultModel { IsSuccess = true });
                }
            }).RequireAuthorization();
        }

        /// <summary>Copies the user holds that are not listed for sale.</summary>
        public static int CanBurn(Store store, NftRec nft, string? user) =>
            user == null ? 0 : nft.OwnedBy(user) - store.ListedBy(nft.Guid, user);

        private static bool CanBuy(Store store, ListingRec listing, NftRec nft, string? caller)
        {
            if (!listing.IsFixedPrice || listing.Quantity < 1 || listing.Seller == caller)
            {
                return false;
            }
            if (listing.ReservedBuyers.Any() && caller != null)
            {
                var wallets = store.User(caller)?.Wallets.Select(w => w.Address) ?? Enumerable.Empty<string>();
                return listing.ReservedBuyers.Any(b => wallets.Contains(b, StringComparer.OrdinalIgnoreCase));
            }
            return true;
        }

        private static IResult Detail(NftRec? nft, string? caller, Store store, IConfiguration config)
        {
            if (nft == null)
            {
                return Results.NotFound();
            }
            lock (store.Gate)
            {
                nft.Views++;
            }

            var collection = store.Collection(nft.CollectionId);
            var creator = store.User(nft.Creator);
            var listings = store.ListingsOf(nft.Guid);
            var mine = listings.Where(l => l.Seller == caller).ToList();
            var owned = nft.OwnedBy(caller);
            var isOwner = owned > 0;
            var canBurn = CanBurn(store, nft, caller);
            var isCreator = caller != null && caller == nft.Creator;
            var rate = Store.UsdRate(nft.Chain);

            // The owner sees their own listing; anyone else the cheapest one of the others.
            var primary = isOwner ? mine.FirstOrDefault() : listings.FirstOrDefault(l => l.Seller != caller);
            var reserve = isOwner ? primary?.ReservePrice : null;

            var model = new NftItemDetailModel
            {
                Guid = nft.Guid,
                Name = nft.Name,
                Description = nft.Description,
                DescriptionSocial = nft.Description.Replace("\n", " "),
                DescriptionHtml = Store.Html(nft.Description),
                MediaUrl = nft.MediaUrl,
                MediaUrlFull = nft.MediaUrl,
                MediaUrlPreview = nft.MediaUrlPreview,
                MediaUrlIpfs = nft.MediaUrl,
                AltText = nft.AltText,
                Category = nft.Category,
                FileType = nft.FileType,
                FileSize = nft.FileSize,
                FileWidth = nft.FileWidth,
                FileHeight = nft.FileHeight,
                Chain = nft.Chain,
                ContractAddress = nft.ContractAddress,
                ContractAddressUrl = $"{config["MainSiteUrl"]}explorer/{nft.Chain.ToString().ToLowerInvariant()}/{nft.ContractAddress}",
                TokenId = nft.TokenId,
                TokenStandard = nft.TokenStandard,
                Royalties = nft.Royalties,
                IsMetadataFrozen = nft.IsMinted,
                MetadataUrl = "",
                MetaData = JsonSerializer.Serialize(new
                {
                    name = nft.Name,
                    description = nft.Description,
                    image = nft.MediaUrl,
                    external_url = nft.ExternalLink,
                    attributes = nft.Properties.Select(p => new { trait_type = p.Name, value = p.Value })
                }, new JsonSerializerOptions { WriteIndented = true }),
                UnlockableContent = isOwner ? nft.UnlockableContent : "",
                Views = nft.Views,
                Favorites = store.FavoriteCount(nft.Guid),
                IsFavorited = store.IsFavorite(nft.Guid, caller),
                MintDate = nft.IsMinted ? nft.MintDate : null,
                IsLataMinting = nft.Chain == Blockchain.Mintme,
                IsFeatured = nft.IsFeatured,
                IsVerified = creator?.IsVerified ?? false,
                NumberAvailable = nft.Supply,
                NumberOwned = owned,
                CanBurnQuantity = canBurn,
                CollectionUrl = collection?.Url ?? "",
                CollectionAvatar = collection?.Avatar ?? "",
                CollectionName = collection?.Name ?? "",
                CreatorName = nft.Creator,
                CreatorAvatar = creator?.Avatar ?? "",
                IsSingleOwner = nft.Holders.Count == 1,
                Owners = nft.Holders.OrderByDescending(h => h.Value).Select(h => new NftOwnerModel { OwnerName = h.Key, OwnerAvatar = store.AvatarOf(h.Key) }).ToList(),
                Properties = nft.Properties.Select(p => new NftPropertyModel { Name = p.Name, Value = p.Value }).ToList(),
                Tags = nft.Tags.ToList(),
                ListingDetail = primary == null ? null : new NftListingDetailModel
                {
                    Guid = primary.Guid,
                    IsFixedPrice = primary.IsFixedPrice,
                    FixedPrice = primary.UnitPrice,
                    ReservePrice = reserve,
                    IsCanBuy = CanBuy(store, primary, nft, caller),
                    IsCanOffer = primary.IsSaleOffers && primary.Seller != caller
                },
                Listings = listings.Select(l => new NftListingModel
                {
                    ListingGuid = l.Guid,
                    UnitPriceCrypto = l.UnitPrice,
                    UnitPriceUsdFormat = Store.UsdFormat(l.UnitPrice * rate),
                    Quantity = l.Quantity,
                    IsListingOwner = l.Seller == caller
                }).ToList(),
                PriceUsdFormat = primary == null ? "" : Store.UsdFormat(primary.UnitPrice * rate),
                PricePrivezo = primary == null ? 0 : Math.Round(primary.UnitPrice * rate / Store.PrivezoUsd, 6),
                ReservePriceUsdFormat = reserve.HasValue ? Store.UsdFormat(reserve.Value * rate) : "",
                ReservePricePrivezo = reserve.HasValue ? Math.Round(reserve.Value * rate / Store.PrivezoUsd, 6) : 0,
                IsCurrentOwner = isOwner,
                IsForSale = isOwner ? mine.Any() : listings.Any(),
                IsHasListing = mine.Any(),
                IsSellingEnabled = true,
                IsEditingEnabled = true,
                IsCanEditNft = isCreator,
                IsCanBurnNft = canBurn > 0,
                IsShowEllipse = isCreator || canBurn > 0
            };
            return Results.Ok(model);
        }
    }
}
