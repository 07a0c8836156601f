/*
 * Holds the form for listing, re-pricing or delisting an NFT, with IValidatableObject rules for
 * checks that span several fields. The listing dates are stored in DurationStart and DurationEnd,
 * and the Duration text property converts them to and from the range input's "start - end" form.
 * Three read-only texts derive the fee, the royalties and the seller's share from FixedPrice,
 * NumberToBeSold and the two percentages, so they change as soon as any of those is set.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Create.CreateSingleModel
{
    /// <summary>
    /// The list / re-price / delist form of an NFT.
    /// </summary>
    public class Step5ListingModel : IValidatableObject
    {
        private const string DurationSeparator = " - ";
        private const string DurationDateFormat = "yyyy-MM-dd";

        public string NftGuid { get; set; } = string.Empty;
        public string NftName { get; set; } = string.Empty;
        public string CollectionName { get; set; } = string.Empty;
        public Blockchain Blockchain { get; set; }
        public bool IsMinted { get; set; }
        public bool IsCreator { get; set; }

        public bool IsForSale { get; set; }

        /// <summary>
        /// IsForSale as loaded.
        /// </summary>
        public bool IsForSaleOriginal { get; set; }

        /// <summary>
        /// True when the listing already has sales (its quantity can no longer change).
        /// </summary>
        public bool IsHasSale { get; set; }

        public int NumberOwned { get; set; }
        public int NumberToBeSold { get; set; }

        /// <summary>
        /// NumberToBeSold as loaded.
        /// </summary>
        public int NumberToBeSoldOriginal { get; set; }

        public bool? IsSaleFixedPrice { get; set; }
        public decimal? FixedPrice { get; set; }
        public bool? IsSaleOffers { get; set; }
        public decimal? OfferReservePrice { get; set; }

        /// <summary>
        /// Display format of the price inputs.
        /// </summary>
        public string CurrencyFormat { get; set; } = string.Empty;

        public bool IsSpecifyListingDates { get; set; }

        /// <summary>
        /// The listing dates as the range input's text, "start - end" (e.g. "2025-05-01 - 2025-05-31").
        /// Setting it parses the text into DurationStart/DurationEnd; an empty text clears both.
        /// Declared before DurationStart/DurationEnd so that, read from JSON, their exact values win.
        /// </summary>
        public string Duration
        {
            get
            {
                // Both ends are needed; with only one date set the text is empty, so a half-filled
                // range does not show.
                if (!DurationStart.HasValue || !DurationEnd.HasValue)
                {
                    return string.Empty;
                }
                // Invariant culture and a fixed pattern keep the text the same in any UI culture.
                // For example, 1 May 2025 to 31 May 2025 gives "2025-05-01 - 2025-05-31", and
                // times of day are dropped.
                return DurationStart.Value.ToString(DurationDateFormat, CultureInfo.InvariantCulture)
                    + DurationSeparator
                    + DurationEnd.Value.ToString(DurationDateFormat, CultureInfo.InvariantCulture);
            }
            set
            {
                // Both dates are cleared first, so text that cannot be parsed leaves no range
                // rather than the previous one.
                DurationStart = null;
                DurationEnd = null;
                if (string.IsNullOrWhiteSpace(value))
                {
                    return;
                }
                // The text is split on " - " with its spaces into at most two parts, and the
                // dates' own hyphens have no spaces. So "2025-05-01 - 2025-05-31" gives two parts,
                // while "2025-05-01-2025-05-31" gives one part and sets nothing.
                var parts = value.Split(DurationSeparator, 2, StringSplitOptions.TrimEntries);
                // Both dates must parse or neither is kept.
                if (parts.Length == 2
                    && DateTime.TryParse(parts[0], CultureInfo.InvariantCulture, DateTimeStyles.None, out var start)
                    && DateTime.TryParse(parts[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out var end))
                {
                    DurationStart = start;
                    DurationEnd = end;
                }
            }
        }

        public DateTime? DurationStart { get; set; }
        public DateTime? DurationEnd { get; set; }

        public bool IsReservedForBuyer { get; set; }
        public List<Wallet>? ReservedForBuyers { get; set; } = new List<Wallet>();

        /// <summary>
        /// Marketplace service fee, in percent.
        /// </summary>
        public decimal ServiceFeePercentage { get; set; }

        /// <summary>
        /// Creator royalties, in percent.
        /// </summary>
        public decimal Royalties { get; set; }

        /// <summary>
        /// Worked example: FixedPrice 2, NumberToBeSold 3, ServiceFeePercentage 2.5 and Royalties
        /// 10 give a sale total of 6, a fee of 0.15, royalties of 0.6 and a seller share of 5.25.
        /// When IsCreator is true, the royalties are 0 and the seller gets 5.85.
        /// </summary>
        public string ServiceFeeAmountFormatted => FormatAmount(SaleTotal * ServiceFeePercentage / 100);
        public string RoyaltiesAmountFormatted => FormatAmount(RoyaltiesAmount);
        public string SellerReceiveFormatted => FormatAmount(SaleTotal - SaleTotal * ServiceFeePercentage / 100 - RoyaltiesAmount);

        /// <summary>
        /// The signed Stellar transaction sent with the save.
        /// </summary>
        public string StellarClaimableTransaction { get; set; } = string.Empty;

        /// <summary>
        /// A null FixedPrice counts as 0, so every derived amount reads "0" until a price is
        /// entered; OfferReservePrice plays no part.
        /// </summary>
        private decimal SaleTotal => (FixedPrice ?? 0) * NumberToBeSold;
        private decimal RoyaltiesAmount => IsCreator ? 0 : SaleTotal * Royalties / 100;

        /// <summary>
        /// Up to six decimals, with trailing zeros dropped and an invariant '.' separator: 0.15
        /// gives "0.15", 5 gives "5" and 1.0000004 gives "1".
        /// </summary>
        private static string FormatAmount(decimal amount)
        {
            return amount.ToString("0.######", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each rule yields its own error tied to one member name, so several errors can show at
        /// once.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The quantity is checked only while selling and before any sale. With NumberOwned 5,
            // values 1 to 5 pass and 0 or 6 fail; with NumberOwned 0, no value passes.
            if (IsForSale && !IsHasSale && (NumberToBeSold < 1 || NumberToBeSold > NumberOwned))
            {
                yield return new ValidationResult($"Enter a number from 1 to {NumberOwned}", new[] { nameof(NumberToBeSold) });
            }
            // Only a fixed-price sale needs a price, so a null or false IsSaleFixedPrice skips
            // this check; 0 or a negative price fails.
            if (IsForSale && IsSaleFixedPrice == true && (!FixedPrice.HasValue || FixedPrice.Value <= 0))
            {
                yield return new ValidationResult("Enter a price above 0", new[] { nameof(FixedPrice) });
            }
            // A missing date, or an end before the start, fails. Equal dates pass, so a one-day
            // range is allowed. The error is shown against DurationEnd.
            if (IsSpecifyListingDates && (!DurationStart.HasValue || !DurationEnd.HasValue || DurationEnd < DurationStart))
            {
                yield return new ValidationResult("Choose the start and end dates", new[] { nameof(DurationEnd) });
            }
            // A null list, or IsReservedForBuyer set to false, skips this rule; an empty list
            // passes it.
            if (IsReservedForBuyer && ReservedForBuyers != null && ReservedForBuyers.Any(a => string.IsNullOrWhiteSpace(a.Address)))
            {
                yield return new ValidationResult("Enter an address for every reserved buyer", new[] { nameof(ReservedForBuyers) });
            }
        }
    }
}
