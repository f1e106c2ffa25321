/*
 * Converts a stored transaction for a bought card into the client model. It copies the payment
 * values and turns the card's credentials into an ordered list of the label and value pairs
 * defined below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Rewards;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards
{
    /// <summary>
    /// A bought reward card: what was paid, at what rate, and the card's credentials.
    /// </summary>
    public class RewardCardTransactionModel
    {
        public int RewardTransactionId { get; set; }
        public string CardId { get; set; }
        public double CardValue { get; set; }
        public double Amount { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// Amount, CardValue and ExchangeRate are copied as stored; none is recomputed from the
        /// others here.
        /// </summary>
        public double ExchangeRate { get; set; }
        public string ExternalOrderId { get; set; }
        public DateTime PaymentDate { get; set; }
        public IEnumerable<RewardCardCredentialModel> Credentials { get; set; }

        public RewardCardTransactionModel() { }

        public RewardCardTransactionModel(RewardCardTransaction transaction)
        {
            RewardTransactionId = transaction.RewardTransactionId;
            CardId = transaction.CardId;
            CardValue = transaction.CardValue;
            Amount = transaction.Amount;
            CurrencyCode = transaction.CurrencyCode;
            ExchangeRate = transaction.ExchangeRate;
            ExternalOrderId = transaction.ExternalOrderId;
            PaymentDate = transaction.PaymentDate;
            // Credentials are sorted by CredentialIndex before projection, so indices 2, 0, 1 come
            // out in the order 0, 1, 2. A null credential collection leaves Credentials null
            // rather than empty.
            Credentials = transaction.Credentials?.OrderBy(c => c.CredentialIndex)
                .Select(c => new RewardCardCredentialModel { Label = c.Label, Value = c.Value })
                .ToList();
        }
    }

    /// <summary>
    /// One labelled credential of a bought card (a code or a link).
    /// </summary>
    public class RewardCardCredentialModel
    {
        /// <summary>
        /// Only the label and value are kept; CredentialIndex is used for ordering and then
        /// dropped.
        /// </summary>
        public string Label { get; set; }
        public string Value { get; set; }
    }
}
