/*
 * Holds the catalogue details of one reward card as plain settable properties, with no validation
 * or change tracking, and ToString renders the scalar fields as readable multi-line text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Rewards
{
    public sealed class RewardCard
    {
        public string BrandId { get; set; }
        public string BrandName { get; set; }
        public string CardId { get; set; }
        public string CurrencyCode { get; set; }
        public string Description { get; set; }
        public string Disclaimer { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public string Name { get; set; }
        public string RedemptionInstructions { get; set; }
        public string Terms { get; set; }
        /// <summary>
        /// Countries and ImageUrls are left out of ToString, and nothing here gives them a default,
        /// so either may be null.
        /// </summary>
        public IEnumerable<string> Countries { get; set; }
        public IDictionary<string, string> ImageUrls { get; set; }

        /// <summary>
        /// Each field is written as "Name: value" plus a newline, and every later field starts its
        /// line with ", ". For example, "BrandId: B1" is followed by ", BrandName: X". Terms closes
        /// the text with no trailing newline, and a null string shows as an empty value.
        /// </summary>
        public override string ToString() => 
            $"BrandId: {BrandId}{Environment.NewLine}" +
            $", BrandName: {BrandName}{Environment.NewLine}" +
            $", CardId: {CardId}{Environment.NewLine}" +
            $", CurrencyCode: {CurrencyCode}{Environment.NewLine}" +
            $", Description: {Description}{Environment.NewLine}" +
            $", Disclaimer: {Disclaimer}{Environment.NewLine}" +
            $", MinValue: {MinValue}{Environment.NewLine}" +
            $", MaxValue: {MaxValue}{Environment.NewLine}" +
            $", Name: {Name}{Environment.NewLine}" +
            $", RedemptionInstructions: {RedemptionInstructions}{Environment.NewLine}" +
            $", Terms: {Terms}";
    }
}
