/*
 * Static facade that passes subject requests straight through to SubjectDAO and delegates deletion
 * to another class also named SubjectManager. It adds no caching, validation or transactions of
 * its own.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Subjects;

// ReSharper disable CheckNamespace
namespace CymeVik.Business.Managers {
// ReSharper restore CheckNamespace

  public static class SubjectManager {

    /// <summary>
    /// Deletes a subject and all its data.
    /// </summary>
    /// <param name="subjectId">The subject id.</param>
    public static void Delete(int subjectId) {
      // The qualified name reaches the other SubjectManager; an unqualified call here would
      // recurse into this method.
      SubjectsNS.SubjectManager.Delete(subjectId);
    }

    public static List<SubjectSearchResult> GetAllSubjectsInProject(int projectId) {
      List<SubjectSearchResult> resultSet = SubjectDAO.GetAllSubjectsInProject(projectId);
      return resultSet;
    }

    /// <summary>
    /// The reference id and date range are passed unchanged; how the range bounds are treated is
    /// decided by SubjectDAO.
    /// </summary>
    public static List<NotificationLogResult> GetNotifications(string referenceId,
                                                               DateTime fromDate, DateTime toDate) {
      List<NotificationLogResult> resultSet = SubjectDAO.GetNotifications(referenceId,
                                                               fromDate, toDate);
      return resultSet;
    }

    public static string GetReferenceIdFromSubjectId(int subjectId) {
      string result = SubjectDAO.GetReferenceIdFromSubjectId(subjectId);
      return result;
    }

    /// <summary>
    /// A null result from the DAO is returned as is, so callers must handle the no-match case.
    /// </summary>
    public static int? GetSubjectIdFromProjectSpecificId(int projectId, string projectSpecificId) {
      int? result = SubjectDAO.GetSubjectIdFromProjectSpecific(projectId, projectSpecificId);
      return result;
    }

    /// <summary>
    /// The lookup is scoped to the customer, so the same reference id under different customers
    /// resolves separately.
    /// </summary>
    public static int? GetSubjectIdFromReferenceId(int customerId, string referenceId) {
      int? subjectId = SubjectDAO.GetSubjectIdFromReferenceId(customerId, referenceId);
      return subjectId;
    }

    /// <summary>
    /// Passes the DAO's answer through unchanged.
    /// </summary>
    public static bool DoesProjectHaveAnySubjects(int projectId) {
      return SubjectDAO.DoesProjectHaveAnySubjects(projectId);
    }

    public static List<SubjectSearchResult> FindSubjects(SubjectSearchParameters subjectSearchParameters) {
      return SubjectDAO.FindSubjects(subjectSearchParameters);
    }
  }
}
