// Stand-in for the marketplace's database and the chains behind it: an in-memory store loaded from seed.json at start.
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using LanvaTix.Customer.Web.Shared.Enums;

namespace StubServer
{
    public class WalletRec
    {
        public Blockchain Chain { get; set; }
        public string Address { get; set; } = "";
        public WalletLogin? Wallet { get; set; }
    }

    public class UserRec
    {
        public string UserName { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public string Description { get; set; } = "";
        public string Avatar { get; set; } = "";
        public string Cover { get; set; } = "";
        public DateTime JoinDate { get; set; }
        public bool IsFeatured { get; set; }
        public bool IsVerified { get; set; }
        public bool IsCreator { get; set; }
        public bool IsUsernameLocked { get; set; }
        public string? Email { get; set; }
        public string? QuesStyle { get; set; }
        public string? QuesHowGotStarted { get; set; }
        public string? QuestWhatMotivatesYou { get; set; }
        public bool IsGetNotificationsActivity { get; set; }
        public bool IsGetNotificationsNews { get; set; }
        public string? SocialTwitter { get; set; }
        public string? SocialInstagram { get; set; }
        public string? SocialFacebook { get; set; }
        public string? SocialMedium { get; set; }
        public string? SocialTelegram { get; set; }
        public string? SocialDiscord { get; set; }
        public string? Website { get; set; }
        public int Views { get; set; }
        public int Favorites { get; set; }
        public List<WalletRec> Wallets { get; set; } = new();
    }

    public class CollectionRec
    {
        public int Id { get; set; }
        public string Guid { get; set; } = "";
        public string Url { get; set; } = "";
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public string Owner { get; set; } = "";
        public Blockchain Chain { get; set; }
        public bool IsMultiChain { get; set; }
        public string Cover { get; set; } = "";
        public string Avatar { get; set; } = "";
        public bool IsVerified { get; set; }
        public bool IsFeatured { get; set; }
        public List<string> Tags { get; set; } = new();
        public string? SocialTwitter { get; set; }
        public string? SocialInstagram { get; set; }
        public string? SocialFacebook { get; set; }
        public string? SocialMedium { get; set; }
        public string? SocialTelegram { get; set; }
        public string? SocialDiscord { get; set; }
        public string? Website { get; set; }
        public DateTime Created { get; set; }

        public bool Accepts(Blockchain chain) => IsMultiChain || Chain == chain;
    }

    public class PropRec
    {
        public string Name { get; set; } = "";
        public string Value { get; set; } = "";
    }

    public class NftRec
    {
        public string Guid { get; set; } = "";
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public NftItemCategory Category { get; set; }
        public string MediaUrl { get; set; } = "";
        public string MediaUrlPreview { get; set; } = "";
        public string AltText { get; set; } = "";
        public string FileType { get; set; } = "";
        public long FileSize { get; set; }
        public int FileWidth { get; set; }
        public int FileHeight { get; set; }
        public Blockchain Chain { get; set; }
        public string ContractAddress { get; set; } = "";
        public string TokenId { get; set; } = "";
        public string TokenStandard { get; set; } = "";
        public decimal Royalties { get; set; }
        public int CollectionId { get; set; }
        public string Creator { get; set; } = "";
        public bool IsFeatured { get; set; }
        public bool IsMinted { get; set; } = true;
        public DateTime MintDate { get; set; } = new DateTime(2024, 4, 1, 12, 0, 0, DateTimeKind.Utc);
        public string UnlockableContent { get; set; } = "";
        public string ExternalLink { get; set; } = "";
        public int Views { get; set; }
        public List<PropRec> Properties { get; set; } = new();
        public List<string> Tags { get; set; } = new();
        // user name -> copies held
        public Dictionary<string, int> Holders { get; set; } = new();

        public int Supply => Holders.Values.Sum();
        public int OwnedBy(string? user) => user != null && Holders.TryGetValue(user, out var n) ? n : 0;
    }

    public class ListingRec
    {
        public string Guid { get; set; } = "";
        public string NftGuid { get; set; } = "";
        public string Seller { get; set; } = "";
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public bool IsFixedPrice { get; set; } = true;
        public bool IsSaleOffers { get; set; }
        public decimal? ReservePrice { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
        public List<string> ReservedBuyers { get; set; } = new();
        public int Sold { get; set; }
    }

    public class FavoriteRec
    {
        public string UserName { get; set; } = "";
        public string TargetGuid { get; set; } = "";
    }

    public class ActivityRec
    {
        public string NftGuid { get; set; } = "";
        public NftEventType Event { get; set; }
        public decimal Price { get; set; }
        public string? FromUser { get; set; }
        public string? FromAddress { get; set; }
        public string? ToUser { get; set; }
        public string? ToAddress { get; set; }
        public DateTime Date { get; set; }
    }

    public class OfferRec
    {
        public string NftGuid { get; set; } = "";
        public string UserName { get; set; } = "";
        public decimal Amount { get; set; }
        public DateTime Date { get; set; }
    }

    public class FileRec
    {
        public string Name { get; set; } = "";
        public string ContentType { get; set; } = "";
        public string? Text { get; set; }
        public string? Base64 { get; set; }
        // or a placeholder picture drawn at load: a coloured box with a label
        public string? Label { get; set; }
        public string? Color { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [JsonIgnore] public byte[] Bytes { get; set; } = Array.Empty<byte>();
    }

    public class SeedData
    {
        public List<UserRec> Users { get; set; } = new();
        public List<CollectionRec> Collections { get; set; } = new();
        public List<NftRec> Nfts { get; set; } = new();
        public List<ListingRec> Listings { get; set; } = new();
        public List<FavoriteRec> Favorites { get; set; } = new();
        public List<ActivityRec> Activity { get; set; } = new();
        public List<OfferRec> Offers { get; set; } = new();
        public List<FileRec> Files { get; set; } = new();
    }

    /// <summary>The whole state of the stand-in. Reads take no lock; every change runs inside lock (Gate).</summary>
    public class Store : SeedData
    {
        public readonly object Gate = new();

        /// <summary>The Stellar transaction stellarsaleauth gave, by caller, NFT and change, until a save takes it.</summary>
        public Dictionary<string, string> SaleAuths { get; } = new();

        public static Store Load(string path)
        {
            var options = new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip };
            options.Converters.Add(new JsonStringEnumConverter());
            var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options)!;
            foreach (var f in store.Files)
            {
                if (f.Label != null)
                {
                    f.ContentType = "image/svg+xml";
                    f.Text = $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{f.Width}\" height=\"{f.Height}\" viewBox=\"0 0 {f.Width} {f.Height}\">" +
                        $"<rect width=\"{f.Width}\" height=\"{f.Height}\" fill=\"{f.Color}\"/><text x=\"50%\" y=\"55%\" font-size=\"{f.Height / 4}\" " +
                        $"text-anchor=\"middle\" fill=\"#fff\" font-family=\"sans-serif\">{WebUtility.HtmlEncode(f.Label)}</text></svg>";
                }
                f.Bytes = f.Base64 != null ? Convert.FromBase64String(f.Base64) : Encoding.UTF8.GetBytes(f.Text ?? "");
            }
            foreach (var n in store.Nfts.Where(n => n.AltText == ""))
            {
                n.AltText = n.Name;
            }
            return store;
        }

        public UserRec? User(string? name) =>
            name == null ? null : Users.FirstOrDefault(u => u.UserName.Equals(name, StringComparison.OrdinalIgnoreCase));

        public UserRec? UserByAddress(string? address) =>
            Users.FirstOrDefault(u => u.Wallets.Any(w => w.Address.Equals(address, StringComparison.OrdinalIgnoreCase)));

        public NftRec? Nft(string? guid) =>
            Nfts.FirstOrDefault(n => n.Guid.Equals(guid, StringComparison.OrdinalIgnoreCase));

        public CollectionRec? Collection(int id) => Collections.FirstOrDefault(c => c.Id == id);

        public CollectionRec? CollectionByUrl(string? url) =>
            Collections.FirstOrDefault(c => c.Url.Equals(url, StringComparison.OrdinalIgnoreCase));

        public CollectionRec? CollectionByGuid(string? guid) =>
            Collections.FirstOrDefault(c => c.Guid.Equals(guid, StringComparison.OrdinalIgnoreCase));

        public List<ListingRec> ListingsOf(string nftGuid) =>
            Listings.Where(l => l.NftGuid.Equals(nftGuid, StringComparison.OrdinalIgnoreCase)).OrderBy(l => l.UnitPrice).ToList();

        public int ListedBy(string nftGuid, string? user) =>
            ListingsOf(nftGuid).Where(l => l.Seller == user).Sum(l => l.Quantity);

        public int FavoriteCount(string guid) =>
            Favorites.Count(f => f.TargetGuid.Equals(guid, StringComparison.OrdinalIgnoreCase));

        public bool IsFavorite(string guid, string? user) =>
            user != null && Favorites.Any(f => f.UserName == user && f.TargetGuid.Equals(guid, StringComparison.OrdinalIgnoreCase));

        public string? AddressOf(string? user, Blockchain chain) =>
            User(user)?.Wallets.FirstOrDefault(w => w.Chain == chain)?.Address;

        public string AvatarOf(string? user) => User(user)?.Avatar ?? "";

        public FileRec SaveFile(string extension, string contentType, byte[] bytes)
        {
            var file = new FileRec
            {
                Name = System.Guid.NewGuid().ToString("N") + "." + extension.TrimStart('.').ToLowerInvariant(),
                ContentType = contentType,
                Bytes = bytes
            };
            lock (Gate)
            {
                Files.Add(file);
            }
            return file;
        }

        /// <summary>Takes an NFT out with its listings, favorites and offers (call inside lock (Gate)); its activity stays.</summary>
        public void RemoveNft(NftRec nft)
        {
            Nfts.Remove(nft);
            Listings.RemoveAll(l => l.NftGuid == nft.Guid);
            Favorites.RemoveAll(f => f.TargetGuid == nft.Guid);
            Offers.RemoveAll(o => o.NftGuid == nft.Guid);
        }

        /// <summary>Moves every reference to a user over to the new name (call inside lock (Gate)).</summary>
        public void RenameUser(UserRec user, string newName)
        {
            var old = user.UserName;
            user.UserName = newName;
            foreach (var c in Collections.Where(c => c.Owner == old)) c.Owner = newName;
            foreach (var l in Listings.Where(l => l.Seller == old)) l.Seller = newName;
            foreach (var f in Favorites.Where(f => f.UserName == old)) f.UserName = newName;
            foreach (var o in Offers.Where(o => o.UserName == old)) o.UserName = newName;
            foreach (var a in Activity)
            {
                if (a.FromUser == old) a.FromUser = newName;
                if (a.ToUser == old) a.ToUser = newName;
            }
            foreach (var n in Nfts)
            {
                if (n.Creator == old) n.Creator = newName;
                if (n.Holders.Remove(old, out var count)) n.Holders[newName] = count;
            }
        }

        public static string ImageContentType(string extension)
        {
            var ext = extension.TrimStart('.').ToLowerInvariant();
            return ext switch
            {
                "jpg" => "image/jpeg",
                "svg" => "image/svg+xml",
                _ => "image/" + ext
            };
        }

        public static string FileUrl(string name) => "/api/files/" + name;

        // ---- prices: one fixed USD rate per chain's coin, and the PRIVEZO token at one cent ----

        public static decimal UsdRate(Blockchain chain) => chain switch
        {
            Blockchain.Stellar => 0.12m,
            Blockchain.Ethereum => 3000m,
            Blockchain.Polygon => 0.80m,
            _ => 1m
        };

        public const decimal PrivezoUsd = 0.01m;

        public static string UsdFormat(decimal usd) => "$" + usd.ToString("#,0.00", CultureInfo.InvariantCulture);

        public static string CurrencyIcon(Blockchain chain) => chain switch
        {
            Blockchain.Stellar => "icon-stellar",
            Blockchain.Ethereum => "icon-eth",
            Blockchain.Polygon => "icon-polygon",
            _ => "icon-lata-minting"
        };

        public static string CurrencyCode(Blockchain chain) => chain switch
        {
            Blockchain.Stellar => "XLM",
            Blockchain.Ethereum => "ETH",
            Blockchain.Polygon => "MATIC",
            _ => "USD"
        };

        public static string Html(string? text) =>
            string.IsNullOrWhiteSpace(text) ? "" : "<p>" + WebUtility.HtmlEncode(text).Replace("\n", "<br>") + "</p>";

        // ---- the chains: plain computed transaction texts ----

        public static string BurnAddress(Blockchain chain) =>
            chain == Blockchain.Stellar ? "GBURNAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA" : "0x000000000000000000000000000000000000dEaD";

        public static string SaleAuthKey(string? caller, string nftGuid, bool isForSale, int count) =>
            $"{caller}/{nftGuid}/" + (isForSale ? "list " + count : "delist");

        /// <summary>The hash the stand-in Stellar network gives a signed envelope: SHA-256 (hex) of "transaction|signer".</summary>
        public static string StellarHash(string transaction, string signer) =>
            Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(transaction + "|" + signer))).ToLowerInvariant();

        /// <summary>Stands for a Stellar transaction envelope (XDR): base64 of a readable description.</summary>
        public static string StellarTransaction(string operation, NftRec nft, string source, int count) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(
                $"stellar-tx;op={operation};asset={nft.TokenId}:{nft.ContractAddress};source={source};amount={count};nonce={System.Guid.NewGuid():N}"));

        /// <summary>ERC-1155 burn(address account, uint256 id, uint256 value) calldata.</summary>
        public static string EvmBurnCalldata(string owner, string tokenId, int count)
        {
            static string Word(string hex) => hex.PadLeft(64, '0');
            var id = long.TryParse(tokenId, out var t) ? t : 0;
            return "0xf5298aca" + Word(owner.Substring(2).ToLowerInvariant()) + Word(id.ToString("x")) + Word(count.ToString("x"));
        }

        public static string EvmChainId(Blockchain chain) => chain switch
        {
            Blockchain.Ethereum => "0x1",
            Blockchain.Polygon => "0x89",
            _ => ""
        };
    }
}

namespace StubServer
{
    public static class HttpContextExtensions
    {
        /// <summary>The signed-in user's name, or null for an anonymous caller.</summary>
        public static string? Caller(this HttpContext context) =>
            context.User.Identity?.IsAuthenticated == true ? context.User.Identity.Name : null;
    }
}
