/*
 * Carries everything an NFT's page shows as one object: the item's text and media, file and token
 * data, counters, the caller's ownership and permission flags, its collection and creator, its
 * owners, properties and tags, and its listings. The four classes below it hold the parts that
 * repeat or may be missing. NftOwnerModel and NftPropertyModel fill Owners and Properties,
 * NftListingDetailModel is the single ListingDetail, and NftListingModel is each row of Listings.
 * All of them are plain values with no logic.
 */
using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// An NFT's page, as seen by the caller (owner flags and unlockable content depend on who asks).
    /// </summary>
    public class NftItemDetailModel
    {
        public string Guid { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string DescriptionSocial { get; set; } = string.Empty;
        public string DescriptionHtml { get; set; } = string.Empty;
        /// <summary>
        /// Each media field is a separate string that defaults to "", so a page tests for empty
        /// text, not null, to see whether a variant is present.
        /// </summary>
        public string MediaUrl { get; set; } = string.Empty;
        public string MediaUrlFull { get; set; } = string.Empty;
        public string MediaUrlPreview { get; set; } = string.Empty;
        public string MediaUrlIpfs { get; set; } = string.Empty;
        public string AltText { get; set; } = string.Empty;
        public NftItemCategory Category { get; set; }

        /// <summary>
        /// Bare file extension, e.g. "mp4".
        /// </summary>
        public string FileType { get; set; } = string.Empty;

        /// <summary>
        /// In bytes.
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// FileSize, FileWidth and FileHeight are 0 until set.
        /// </summary>
        public int FileWidth { get; set; }
        public int FileHeight { get; set; }
        /// <summary>
        /// Chain is not nullable here, so an unset value reads as the enum's default member, unlike
        /// NftCollectionGridModel.Chain, which can be null.
        /// </summary>
        public Blockchain Chain { get; set; }
        public string ContractAddress { get; set; } = string.Empty;
        public string ContractAddressUrl { get; set; } = string.Empty;
        /// <summary>
        /// TokenId is text, so it is not bounded by the range of any numeric type.
        /// </summary>
        public string TokenId { get; set; } = string.Empty;
        public string TokenStandard { get; set; } = string.Empty;

        /// <summary>
        /// Creator royalties in percent.
        /// </summary>
        public decimal Royalties { get; set; }

        public bool IsMetadataFrozen { get; set; }
        public string MetadataUrl { get; set; } = string.Empty;

        /// <summary>
        /// The metadata JSON text.
        /// </summary>
        public string MetaData { get; set; } = string.Empty;

        /// <summary>
        /// Filled only for an owner.
        /// </summary>
        public string UnlockableContent { get; set; } = string.Empty;

        public int Views { get; set; }
        public int Favorites { get; set; }
        public bool IsFavorited { get; set; }
        /// <summary>
        /// MintDate is null when no date is given, and a page must handle that apart from a real
        /// date.
        /// </summary>
        public DateTime? MintDate { get; set; }
        public bool IsMintProcessing { get; set; }
        public bool IsPurchaseProcessing { get; set; }
        public bool IsLataMinting { get; set; }
        public bool IsFeatured { get; set; }
        public bool IsVerified { get; set; }
        public int NumberAvailable { get; set; }

        /// <summary>
        /// Copies the caller owns.
        /// </summary>
        public int NumberOwned { get; set; }

        /// <summary>
        /// Copies the caller owns and has not listed.
        /// </summary>
        public int CanBurnQuantity { get; set; }

        public string CollectionUrl { get; set; } = string.Empty;
        public string CollectionAvatar { get; set; } = string.Empty;
        public string CollectionName { get; set; } = string.Empty;
        public string CreatorName { get; set; } = string.Empty;
        public string CreatorAvatar { get; set; } = string.Empty;
        public bool IsSingleOwner { get; set; }
        /// <summary>
        /// The three lists start empty rather than null, so a page can loop over them without a
        /// null check unless a sender sets null.
        /// </summary>
        public List<NftOwnerModel> Owners { get; set; } = new List<NftOwnerModel>();
        public List<NftPropertyModel> Properties { get; set; } = new List<NftPropertyModel>();
        public List<string> Tags { get; set; } = new List<string>();

        /// <summary>
        /// The primary listing; null when the NFT is not listed.
        /// </summary>
        public NftListingDetailModel? ListingDetail { get; set; }

        public List<NftListingModel> Listings { get; set; } = new List<NftListingModel>();
        /// <summary>
        /// Each price comes twice, as ready USD text and as a decimal amount; the two are set
        /// separately and nothing here keeps them in step.
        /// </summary>
        public string PriceUsdFormat { get; set; } = string.Empty;
        public decimal PricePrivezo { get; set; }
        public string ReservePriceUsdFormat { get; set; } = string.Empty;
        public decimal ReservePricePrivezo { get; set; }
        /// <summary>
        /// These flags are independent booleans; no rule in this class ties IsForSale or
        /// IsHasListing to ListingDetail being set or to Listings being non-empty.
        /// </summary>
        public bool IsCurrentOwner { get; set; }
        public bool IsForSale { get; set; }
        public bool IsHasListing { get; set; }
        public bool IsSellingEnabled { get; set; }
        public bool IsEditingEnabled { get; set; }
        public bool IsShowEllipse { get; set; }
        public bool IsCanEditNft { get; set; }
        public bool IsCanBurnNft { get; set; }
    }

    public class NftOwnerModel
    {
        public string OwnerName { get; set; } = string.Empty;
        public string OwnerAvatar { get; set; } = string.Empty;
    }

    public class NftPropertyModel
    {
        public string Name { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
    }

    /// <summary>
    /// FixedPrice is not nullable while ReservePrice is. A listing that is not fixed-price still
    /// carries a FixedPrice (0 by default), so IsFixedPrice tells which one to read, and a null
    /// ReservePrice means none was given.
    /// </summary>
    public class NftListingDetailModel
    {
        /// <summary>
        /// The listing's id.
        /// </summary>
        public string Guid { get; set; } = string.Empty;

        public bool IsFixedPrice { get; set; }
        public decimal FixedPrice { get; set; }
        public decimal? ReservePrice { get; set; }
        public bool IsCanBuy { get; set; }
        public bool IsCanOffer { get; set; }
    }

    /// <summary>
    /// One row of Listings, carrying its price both as a decimal and as USD text, next to its
    /// quantity.
    /// </summary>
    public class NftListingModel
    {
        public string ListingGuid { get; set; } = string.Empty;
        public decimal UnitPriceCrypto { get; set; }
        public string UnitPriceUsdFormat { get; set; } = string.Empty;
        public int Quantity { get; set; }
        public bool IsListingOwner { get; set; }
    }
}
