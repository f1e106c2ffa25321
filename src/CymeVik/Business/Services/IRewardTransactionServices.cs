using CymeVik.Business.Rewards;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Reward point transactions per subject.
  /// </summary>
  public interface IRewardTransactionServices
  {
    /// <summary>
    /// The optional context lets the add run in the caller's transaction.
    /// </summary>
    void Add(RewardTransaction entity, SqlContext context = null);

    /// <summary>
    /// Returns a collection of all the reward transactions for the specified subject in a specified encounter.
    /// </summary>
    /// <param name="projectId">The project containing the subject.</param>
    /// <param name="subjectId">The subject to search for.</param>
    /// <param name="encounterId">The encounter to return transactions for.</param>
    IList<RewardTransaction> GetEncounterList(int projectId, int subjectId, int encounterId);

    /// <summary>
    /// Point total for one encounter only.
    /// </summary>
    int GetEncounterRewardPoints(int projectId, int subjectId, int encounterId);

    /// <summary>
    /// Get all the rewardTransactions for a subject
    /// </summary>
    /// <param name="projectId">The project the subject is in.</param>
    /// <param name="subjectId">The subject to retrieve transactions for.</param>
    /// <returns>Incurred reward transactions only.</returns>
    IList<RewardTransaction> GetList(int projectId, int subjectId);

    /// <summary>
    /// Every transaction in the project.
    /// </summary>
    IList<RewardTransaction> GetProjectList(int projectId, SqlContext context);

    /// <summary>
    /// A total of all the rewards that have been earned.
    /// </summary>
    /// <param name="projectId">The project id that the subject is in.</param>
    /// <param name="subjectId">The subject id.</param>
    /// <param name="context">The SqlContext to work under.  Pass in NULL to use the Shared mode.</param>
    int GetRewardPoints(int projectId, int subjectId, SqlContext context = null);
  }
}
