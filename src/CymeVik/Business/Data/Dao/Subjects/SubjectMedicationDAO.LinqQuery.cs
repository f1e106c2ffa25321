/*
 * Holds the LINQ expression trees that the DAO runs through CompiledQueryExecutor: a key lookup, a
 * project-wide medication listing and a revision listing that carries usernames. Each expression
 * takes the data context and one int parameter.
 */
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Subjects;
using System.Linq.Expressions;
using System.Linq;
using System;
using CymeVik.Business.Core;
using CymeVik.Business.Security;

namespace CymeVik.Business.Data.Dao.Subjects
{
    public static partial class SubjectMedicationDAO
    {
        /// <summary>
        /// Sets the username on the passed revision and returns that same instance, so the revision
        /// query's Select projection can call it.
        /// </summary>
        private static SubjectMedicationRevision AddUsernameToRevision(SubjectMedicationRevision revision, string username)
        {
            revision.Username = username;
            return revision;
        }

        static class LinqQuery
        {
			               /// <summary>
			               /// SingleOrDefault yields null when no row matches and throws if more
			               /// than one does.
			               /// </summary>
			               internal static readonly Expression<Func<SubjectDataContext, int, SubjectMedication>> GetByKey = 
					(db, subjectMedicationId) =>
					db.SubjectMedication.SingleOrDefault(
					alias => alias.SubjectMedicationId == subjectMedicationId);
					               /// <summary>
					               /// This is an inner join on SubjectId, so a medication appears
					               /// once for each ProjectSubject row of its subject whose
					               /// ProjectId matches.
					               /// </summary>
					               internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<SubjectMedication>>> GetSubjectMedicationsForProjectQuery =
					(db, projectId) =>
					db.ProjectSubject.Join(db.SubjectMedication,
                                ps => ps.SubjectId,
                                sm => sm.SubjectId,
                                (ps, sm) => new { ps, sm }).Where(
					x0 => x0.ps.ProjectId == projectId).Select(
					x0 => x0.sm);
					               /// <summary>
					               /// This is an inner join with User on UserId, so revisions with
					               /// no matching user row are left out.
					               /// </summary>
					               internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<SubjectMedicationRevision>>> GetSubjectMedicationRevisionsQuery =
					(db, subjectMedicationId) =>
					db.SubjectMedicationRevision.Join(db.User,
                            smh => smh.UserId,
                            u => u.UserId,
                            (smh, u) => new { smh, u }).Where(
					x0 => x0.smh.SubjectMedicationId == subjectMedicationId).Select(
					x0 => AddUsernameToRevision(x0.smh,x0.u.Username));

			        }
    }
}
