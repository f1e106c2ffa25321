/*
 * Kinds of reward transaction. Unknown is zero, the default, and RewardCardOrder's Display name is
 * the unspaced member name.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
    public enum RewardTransactionType
    {
        [Display(Name="Unknown")]
        Unknown = 0,
        [Display(Name="Reward")]
        Reward = 1,
        [Display(Name="Adjustment")]
        Adjustment = 2,
        [Display(Name = "RewardCardOrder")]
        RewardCardOrder = 3
    }
}
