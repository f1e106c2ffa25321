/*
 * Copies a RewardCard's catalogue details into the client model, value by value, with no
 * conversion.
 */
using System.Collections.Generic;
using CymeVik.Business.Rewards;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards
{
    /// <summary>
    /// A reward card a subject can buy with points.
    /// </summary>
    public class RewardCardModel
    {
        public string BrandId { get; set; }
        public string BrandName { get; set; }
        public string CardId { get; set; }
        public string CurrencyCode { get; set; }
        public string Description { get; set; }
        public string Disclaimer { get; set; }
        /// <summary>
        /// MinValue and MaxValue are copied as the card gives them; this model adds no range check
        /// between them.
        /// </summary>
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public string Name { get; set; }
        public string RedemptionInstructions { get; set; }
        public string Terms { get; set; }
        public IEnumerable<string> Countries { get; set; }
        public IDictionary<string, string> ImageUrls { get; set; }

        public RewardCardModel() { }

        public RewardCardModel(RewardCard card)
        {
            BrandId = card.BrandId;
            BrandName = card.BrandName;
            CardId = card.CardId;
            CurrencyCode = card.CurrencyCode;
            Description = card.Description;
            Disclaimer = card.Disclaimer;
            MinValue = card.MinValue;
            MaxValue = card.MaxValue;
            Name = card.Name;
            RedemptionInstructions = card.RedemptionInstructions;
            Terms = card.Terms;
            // Countries and ImageUrls are assigned by reference, so the model shares the card's
            // collections, and a null on the card stays null.
            Countries = card.Countries;
            ImageUrls = card.ImageUrls;
        }
    }
}
