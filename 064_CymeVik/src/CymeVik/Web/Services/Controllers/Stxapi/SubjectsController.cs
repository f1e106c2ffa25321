using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    /// <summary>
    /// The API controller for managing subjects.
    /// </summary>
    public class SubjectsController : ApiController
    {
        /// <summary>
        /// Deletes the specified subject.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="subjectId">The subject id.</param>
        [CymeVikAuthorize(UserPermission.EditSubject, RequireProject = false)]
        [Route("customers/{customerId:int}/subjects/{subjectId:int}")]
        public void Delete(int customerId, int subjectId)
        {
            // Only the caller's user id and subjectId reach the service; customerId is not used in
            // this body.
            ServiceLocator<ISubjectServices>.Instance.Delete(Web.UI.Security.CymeVikPrincipal.Current.UserId, subjectId);
        }
        
        /// <summary>
        /// Gets the specified subject.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <returns>The subject model.</returns>
        [CymeVikAuthorize(
            UserPermission.ViewSubject,
            UserPermission.ViewSubjectDemographic,
            UserPermission.ViewSubjectContact,
            UserPermission.ViewSubjectContactDemographic,
            UserPermission.EditSubjectDemographic,
            UserPermission.EditSubject,
            UserPermission.EnrollSubject,
            UserPermission.UnenrollSubject,
            UserPermission.ViewSubjectData,
            UserPermission.ViewAnySiteSubject,
            RequireProject = false)]
        [Route("customers/{customerId:int}/subjects/{subjectId:int}")]
        public SubjectModel Get(int customerId, int subjectId)
        {

            // Both reads share one SqlContext, which is disposed before the model is built.
            // Everything the model needs must be loaded inside the using block.
            ISubjectServices services = ServiceLocator<ISubjectServices>.Instance;
            IProjectSubjectServices projectSubjectServices = ServiceLocator<IProjectSubjectServices>.Instance;

            CymeVik.Business.SubjectsNS.Subject subject;
            IList<ProjectSubjectSummary> projectSubjects;
            using (SqlContext context = new SqlContext())
            {
                subject = services.GetSubject(subjectId, false, context);
                projectSubjects = projectSubjectServices.GetSubjectsProjects(subjectId, false, context);
            }

            IList<UserRoleAssignment> roleAssignments =
                Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.RoleAssignments;

            // Name visibility depends on the caller's role assignments together with the projects
            // the subject belongs to, so it can differ between subjects of one customer.
            bool viewNameInformation = SubjectModel.CanShowNameInformation(customerId, projectSubjects, roleAssignments);

            return new SubjectModel(subject, viewNameInformation, projectSubjects);
        }
        
        /// <summary>
        /// Gets the list of subjects for the specified criteria.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="pagingParameters">The paging information.</param>
        /// <param name="query">The optional name query.</param>
        /// <returns>The search results model.</returns>
        [CymeVikAuthorize(
            UserPermission.ViewSubject,
            UserPermission.ViewSubjectDemographic,
            UserPermission.ViewSubjectContact,
            UserPermission.EditSubjectDemographic,
            UserPermission.EditSubject,
            UserPermission.EnrollSubject,
            UserPermission.UnenrollSubject,
            UserPermission.ViewSubjectData,
            UserPermission.ViewAnySiteSubject,
            RequireProject = false)]
        [Route("customers/{customerId:int}/subjects")]
        public SearchResultsModel<SubjectSearchResultsDataModel> GetList(
            int customerId,
            [FromUri] PagingParametersModel pagingParameters,
            string query = null)
        {
            // Shares the search with ProjectSubjectController. The null argument leaves the search
            // without a project filter, so it covers the whole customer.
            return ProjectSubjectController.PerformSubjectSearch(Request, customerId, pagingParameters, null, query);
        }

        /// <summary>
        /// Performs a 'Create' for a subject.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="subjectModel">The subject model.</param>
        /// <returns>The new subject model.</returns>
        [CymeVikAuthorize(UserPermission.EditSubject, RequireProject = false)]
        [Route("customers/{customerId:int}/subjects/")]
        public SubjectModel Post(int customerId, SubjectModel subjectModel)
        {
            // The id in the posted body is passed on unchanged; only Put overwrites it from the
            // route.
            return Save(customerId, subjectModel);
        }
        
        /// <summary>
        /// Performs a 'Update' for a subject.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="model">The subject model.</param>
        /// <returns>The updated subject model.</returns>
        [CymeVikAuthorize(UserPermission.EditSubject, RequireProject = false)]
        [Route("customers/{customerId:int}/subjects/{subjectId:int}")]
        public SubjectModel Put(int customerId, int subjectId, SubjectModel model)
        {
            // Override id since it is supposed to be provided in the URL
            model.Id = subjectId;
            
            return Save(customerId, model);
        }

        /// <summary>
        /// Performs the saving.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="model">The model.</param>
        /// <returns>The new/updated model.</returns>
        private static SubjectModel Save(int customerId, SubjectModel model)
        {
            // Used by both Post and Put. The name permission check runs before conversion and
            // Update, so a rejected request writes nothing.
            int userId = Web.UI.Security.CymeVikPrincipal.Current.UserId;
            bool hasNameInformation = ModelHasNameInformation(model.Name);

            VerifyNameInformationCanBeUpdated(customerId, hasNameInformation);

            CymeVik.Business.SubjectsNS.Subject subject = model.ToBusinessObject(customerId, userId);
            // hasNameInformation goes to both Update and the returned model. A request without
            // name fields therefore neither writes nor returns name data.
            ServiceLocator<ISubjectServices>.Instance.Update(userId, subject, hasNameInformation);

            return new SubjectModel(subject, hasNameInformation);
        }

        /// <summary>
        /// Determines whether model has name information.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns><c>true</c> if the has name information; otherwise, <c>false</c>.</returns>
        private static bool ModelHasNameInformation(SubjectModel.SubjectNameModel model)
        {
            // Returns false for a null name or when all three parts are null or empty. Whitespace
            // counts as present: FirstName " " gives true.
            return model != null &&
                    (!String.IsNullOrEmpty(model.FirstName)
                    || !String.IsNullOrEmpty(model.MiddleInitial)
                    || !String.IsNullOrEmpty(model.LastName));
        }

        /// <summary>
        /// Verifies the name information can be updated.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="hasNameInformation">if set to <c>true</c> has name information.</param>
        /// <exception cref="WebApiException">If the user is not allowed to update name information.</exception>
        private static void VerifyNameInformationCanBeUpdated(int customerId, bool hasNameInformation)
        {
            // Requests without name fields skip the role check entirely. A caller without name
            // rights can still save the other subject fields.
            if (hasNameInformation == false)
                return;

            UserSecurityContext context = Web.UI.Security.CymeVikPrincipal.Current.SecurityContext;

            if (!UserRoleUtils.CanEditSubjectName(customerId, context.RoleAssignments))
            {
                // Thrown before any conversion or write takes place.
                throw new WebApiException(ErrorDefinition.Subject.NameChangeNotAllowed.ToError());
            }
        }
    }
}
