using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 54xxx Errors are from rewards (reward points and reward cards).
    public partial class ErrorDefinition
    {
        /// <summary>
        /// 54xxx codes are for rewards. Card values are in the card's currency.
        /// </summary>
        public static class Reward
        {
            /// <summary>
            /// The value asked for, then the card's maximum.
            /// </summary>
            public static readonly ErrorDefinition<double, double> CardValueGreaterThanMax = new ErrorDefinition<double, double>
            (
                errorCode: 54001,
                name: "CardValueGreaterThanMax",
                type: ErrorType.Validation,
                ErrorParameterKey.Value,
                ErrorParameterKey.MaxValue
            );

            /// <summary>
            /// The value asked for, then the card's minimum.
            /// </summary>
            public static readonly ErrorDefinition<double, double> CardValueLessThanMin = new ErrorDefinition<double, double>
            (
                errorCode: 54002,
                name: "CardValueLessThanMin",
                type: ErrorType.Validation,
                ErrorParameterKey.Value,
                ErrorParameterKey.MinValue
            );

            /// <summary>
            /// The currency code, then the reward points the card is worth.
            /// </summary>
            public static readonly ErrorDefinition<string, int> IncorrectExpectedRewardPoints = new ErrorDefinition<string, int>
            (
                errorCode: 54003,
                name: "IncorrectExpectedRewardPoints",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.Value
            );

            /// <summary>
            /// The points the subject has, then the points the card needs.
            /// </summary>
            public static readonly ErrorDefinition<int, int> InsufficientRewardPoints = new ErrorDefinition<int, int>
            (
                errorCode: 54004,
                name: "InsufficientRewardPoints",
                type: ErrorType.Validation,
                ErrorParameterKey.Available,
                ErrorParameterKey.Required
            );

            /// <summary>
            /// No exchange rate to US dollars is known for the currency code.
            /// </summary>
            public static readonly ErrorDefinition<string> InvalidCurrencyCode = new ErrorDefinition<string>
            (
                errorCode: 54005,
                name: "InvalidCurrencyCode",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );

            public static readonly ErrorDefinition<int> InvalidExpectedRewardPoints = new ErrorDefinition<int>
            (
                errorCode: 54006,
                name: "InvalidExpectedRewardPoints",
                type: ErrorType.Validation,
                ErrorParameterKey.Value
            );

            /// <summary>
            /// The project's status, in which rewards cannot be redeemed.
            /// </summary>
            public static readonly ErrorDefinition<string> InvalidProjectStatus = new ErrorDefinition<string>
            (
                errorCode: 54007,
                name: "InvalidProjectStatus",
                type: ErrorType.Validation,
                ErrorParameterKey.Status
            );

            /// <summary>
            /// The card id is not in the reward catalogue.
            /// </summary>
            public static readonly ErrorDefinition<string> InvalidRewardCard = new ErrorDefinition<string>
            (
                errorCode: 54008,
                name: "InvalidRewardCard",
                type: ErrorType.Validation,
                ErrorParameterKey.Id
            );

            /// <summary>
            /// The name of the project setting that has no value.
            /// </summary>
            public static readonly ErrorDefinition<string> MissingProjectConfigurationValue = new ErrorDefinition<string>
            (
                errorCode: 54009,
                name: "MissingProjectConfigurationValue",
                type: ErrorType.Validation,
                ErrorParameterKey.PropertyName
            );

            /// <summary>
            /// 54010 and 54011 carry the project id.
            /// </summary>
            public static readonly ErrorDefinition<int> RewardRedemptionNotEnabledForProject = new ErrorDefinition<int>
            (
                errorCode: 54010,
                name: "RewardRedemptionNotEnabledForProject",
                type: ErrorType.Validation,
                ErrorParameterKey.Id
            );

            public static readonly ErrorDefinition<int> RewardsNotEnabledForProject = new ErrorDefinition<int>
            (
                errorCode: 54011,
                name: "RewardsNotEnabledForProject",
                type: ErrorType.Validation,
                ErrorParameterKey.Id
            );
        }
    }
}
