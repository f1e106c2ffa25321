/*
 * Handles an onboarding request that can create or reuse a subject, optionally register an
 * account, and optionally save a first encounter in a project that allows anonymous data entry.
 * Post checks the captcha first, then opens one writable SqlContext that Validate, GetSubjectId,
 * GetUser and the encounter save all share. GetSubjectId either takes the subject from the
 * caller's session token or creates a new subject, then enrolls it at the project's AdeSiteId site
 * when it is not already in the project. When enrollment or the encounter save reports an
 * enrollment-full error, the cached project value is evicted before the error is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Http;
using CymeVik.Business.Encounters;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class OnboardingContextsController : ApiController
    {
        /// <summary>
        /// Permission validation and thread authorization are switched off for this route, so the
        /// captcha check and Validate in the body are what turn a request away.
        /// </summary>
        [CymeVikAuthorize2(ValidatePermission = false, AuthorizeThread = false)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/onboarding")]
        public OnboardingContextModel Post(int customerId, int projectId, [FromBody]OnboardingContextModel model, bool allowIncomplete = false)
        {
            // The task is blocked on synchronously, and the check runs before any project lookup
            // or database work, using the body's token and the caller's IP taken from the request.
            bool result = ServiceLocator<IGoogleCaptchaServices>.Instance.Verify(model.RecaptchaToken, RequestUtils.GetIpAddress(Request)).GetAwaiter().GetResult();
            if (!result)
            {
                throw new WebApiException(ErrorDefinition.General.CaptchaFailed.ToError());
            }
            
            // The project comes from the cache, which is why ClearProjectCacheIfNeeded must evict
            // it when enrollment turns out to be full.
            ProjectValue project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            // Both are declared outside the try blocks so the response built after the context is
            // disposed can still report them; each stays null when its step does not run.
            DataEntryEncounter encounter = null;
            User user = null;
        
            // One writable context is shared by validation, subject creation, enrollment, user
            // creation and the encounter save.
            SqlContext context = new SqlContext(readOnly: false);
            try
            {
                // Validate is called before GetSubjectId, so any exception it raises stops the
                // request before a subject is created or enrolled.
                Validate(project, model, context);
                // Only exceptions from the creation steps go through context.HandleException; a
                // Validate failure leaves straight through the outer finally, which still disposes
                // the context.
                try
                {
                    int subjectId = GetSubjectId(project, model, context);
                    // The fixed id 1 is passed as the last-update user for an account created
                    // here.
                    user = GetUser(1, customerId, projectId, subjectId, model, context);
                    if (model.Encounter != null)
                    {
                        IList<DataEntryVariableDefinition> variables;
                        (encounter, variables) = CreateEncounterFromModel(customerId, projectId, subjectId, model,context);
                        // Falls back to id 1 when GetUser returned null, for example when the
                        // caller sent neither an account nor a token.
                        var userIdForEncounterSave = user?.UserId ?? 1;
                        // Save reports problems as a returned error list instead of throwing; an
                        // empty list means the encounter was stored.
                        var saveResult = ServiceLocator<IEncounterServices>.Instance.Save(userIdForEncounterSave, true, customerId, encounter, allowIncomplete, null, null, false, null, variables, context);
                        if (saveResult.Any())
                        {
                            // Evicting first means the next request reads a fresh project value
                            // instead of the cached one.
                            ClearProjectCacheIfNeeded(project.ProjectId, saveResult);
                            throw new WebApiException(saveResult);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // If HandleException returns without throwing, control reaches the response
                    // below with encounter and user as far as they had been set.
                    context.HandleException(ex);
                }
            }
            finally
            {
                context?.Dispose();
            }

            // The response echoes the caller's Authorization unchanged; Account and Encounter are
            // null when their step did not run.
            var encounterModel = encounter == null ? null : new EncounterModel(encounter);
            var accountModel = user == null ? null : new AccountModel(user);
            return new OnboardingContextModel
            {
                Authorization = model.Authorization,
                Account = accountModel,
                Encounter = encounterModel,
            };
        }
        
        /// <summary>
        /// With a session token, the session's subject is reused and its linked user id becomes the
        /// last-update user; without one, a new subject is created under the fixed id 1. Either way
        /// the subject is then added to the project unless IsSubjectInProject said it was already
        /// there, and a newly created subject is always added because subjectInProject stays false.
        /// </summary>
        private static int GetSubjectId(ProjectValue project, OnboardingContextModel model, SqlContext context)
        {
            var projectSubjectServices = ServiceLocator<IProjectSubjectServices>.Instance;
            
            var subjectInProject = false;
            int? lastUpdateUserId = null;
            
            var subjectIdFromSession = GetSubjectIdFromAuthorization(project.CustomerId, model.Authorization);
            if (subjectIdFromSession != null)
            {
                subjectInProject =projectSubjectServices.IsSubjectInProject(project.ProjectId, subjectIdFromSession.Value, context);
                lastUpdateUserId = ServiceLocator<IUserServices>.Instance.GetUserIdFromSubjectId(subjectIdFromSession.Value, false, context);
            }
            else
            {
                var subject = new Subject(project.CustomerId, 1);
                // Names are copied only when the project shows subject names, so in other projects
                // the new subject is saved without names.
                if (model.Account != null && project.IsSubjectNameShown)
                {
                    subject.FirstName = model.Account.FirstName;
                    subject.LastName = model.Account.LastName;
                }
                // The new id is read from the subject object right after Update, so Update must
                // fill in SubjectId for a new subject.
                ServiceLocator<ISubjectServices>.Instance.Update(1, subject, project.IsSubjectNameShown, null, context);
                subjectIdFromSession = subject.SubjectId;
            }
        
            // When the session subject has no linked user, or a new subject was created,
            // enrollment is recorded under id 1.
            lastUpdateUserId = lastUpdateUserId ?? 1;
        
            if (!subjectInProject)
            {
                AddSubjectToProject(project, context, projectSubjectServices, lastUpdateUserId.Value, subjectIdFromSession.Value);
            }
            
            return subjectIdFromSession.Value;
            
        }
        
        /// <summary>
        /// The site comes from GetAnonymousSiteId before Add is called. A WebApiException from Add
        /// is rethrown unchanged after the cached project is evicted if the errors include
        /// EnrollmentFull.
        /// </summary>
        private static void AddSubjectToProject(ProjectValue project, SqlContext context, IProjectSubjectServices projectSubjectServices, int lastUpdateUserId, int subjectId)
        {
            int anonymousSiteId = GetAnonymousSiteId(project);
            
            try
            {
                projectSubjectServices.Add(lastUpdateUserId, project.ProjectId, subjectId, anonymousSiteId, context);
            }
            catch (WebApiException e)
            {
                ClearProjectCacheIfNeeded(project.ProjectId, e.Errors);
                // A bare throw keeps the original exception and stack trace.
                throw;
            }
        }
        
        /// <summary>
        /// A project without AdeSiteId fails with a plain Exception, which aborts onboarding before
        /// any enrollment is attempted.
        /// </summary>
        private static int GetAnonymousSiteId(ProjectValue project)
        {
            if (project.AdeSiteId == null)
            {
                throw new Exception("Configuration error: No anonymous site found");
            }
            return project.AdeSiteId.Value;
        }
        
        /// <summary>
        /// A null or empty token returns null, which GetSubjectId treats as a request for a new
        /// subject. A token whose session is missing, has no subject, or belongs to another
        /// customer throws instead of falling back.
        /// </summary>
        private static int? GetSubjectIdFromAuthorization(int customerId, string authorization)
        {
            if (string.IsNullOrEmpty(authorization))
            {
                return null;
            }
        
            var sessionFromAuthorization = WebApiUtils.GetSession(authorization);
            if (sessionFromAuthorization == null)
            {
                throw new Exception("Session not found");
            }
        
            if (sessionFromAuthorization.SubjectId == null)
            {
                throw new Exception("Authorization is for a user that is not a subject");
            }
        
            // This check stops a session of one customer from onboarding into a project of another
            // customer.
            if (sessionFromAuthorization.CustomerId != customerId)
            {
                throw new Exception("Authorization is for a different customer");
            }
        
            return sessionFromAuthorization.SubjectId.Value;
        }
        
        /// <summary>
        /// This serves as the lookup callback for ToBusinessObject, so a variable id missing from
        /// the project's definitions fails the whole encounter conversion.
        /// </summary>
        private static DataEntryVariableDefinition GetVariable(int variableId, IDictionary<int, DataEntryVariableDefinition> variables)
        {
            if (variables.TryGetValue(variableId, out var variable))
            {
                return variable;
            }
            
            throw new Exception($"Could not find variable definition for variable id {variableId}");
        }
        
        /// <summary>
        /// The project's variable definitions are loaded once and indexed by VariableId for the
        /// conversion. The list is returned as well because Save takes it too. ToDictionary throws
        /// if two definitions share a VariableId.
        /// </summary>
        private static (DataEntryEncounter encounter, IList<DataEntryVariableDefinition> variables) CreateEncounterFromModel(int customerId, int projectId, int subjectId, OnboardingContextModel model, SqlContext context)
        {
            if (model.Encounter == null)
            {
                return (null, null);
            }
            
            IList<DataEntryVariableDefinition> variables = ServiceLocator<IDataEntryServices>.Instance.GetVariableDefinitions(customerId, projectId, context);
            Dictionary<int, DataEntryVariableDefinition> variableDictionary = variables.ToDictionary(v => v.VariableId);
            
            var encounter = model.Encounter.ToBusinessObject(projectId, subjectId, null, (v) => GetVariable(v, variableDictionary));
        
            return (encounter, variables);
        }
        
        /// <summary>
        /// Only an EnrollmentFull error evicts the project from ProjectValueCache; any other errors
        /// leave the cached value in place.
        /// </summary>
        private static void ClearProjectCacheIfNeeded(int projectId, IList<CymeVikError> errors)
        {
            if (errors.Any(e => e.ErrorDefinition == ErrorDefinition.Legacy.EnrollmentFull))
            {
                ProjectValueCache.ClearValue(projectId);
            }
        }
        
        /// <summary>
        /// The project must allow anonymous data entry. A token must belong to a subject session of
        /// the project's customer. Without a token, an account needs a project with Registration
        /// enabled and must pass user validation. Any encounter must target the project's anonymous
        /// data-entry interval.
        /// </summary>
        private static void Validate(Business.ProjectsNS.IProject project, OnboardingContextModel model, SqlContext context)
        {
            if (!project.AnonymousDataEntry)
            {
                throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());
            }

            // Because of the else-if, Account is only validated here when no token is sent.
            if (!string.IsNullOrEmpty(model.Authorization))
            {
                var sessionFromAuthorization = WebApiUtils.GetSession(model.Authorization);
                if (sessionFromAuthorization == null)
                {
                    throw new Exception("Session not found");
                }

                if (sessionFromAuthorization.SubjectId == null)
                {
                    throw new Exception("Authorization is for a user that is not a subject");
                }

                if (sessionFromAuthorization.CustomerId != project.CustomerId)
                {
                    throw new Exception("Authorization is for a different customer");
                }
            }
            else if (model.Account != null)
            {
                if (!project.Registration)
                {
                    throw new Exception("Subject cannot create an account because project not configured for registration");
                }
                
                int customerId = project.CustomerId;
                int? subjectId = null;
                // subjectId is null at this point, so CreateUser sets SubjectId to 0; GetUser
                // later builds the user again with the real subject id.
                var user = CreateUser(customerId, subjectId, model.Account);
        
                IList<CymeVikError> accountErrors = ServiceLocator<IUserServices>.Instance.Validate(user, true, project.ProjectId, false, context);
                if (accountErrors.Count > 0)
                {
                    throw new WebApiException(accountErrors);
                }
            }
            
            if (model.Encounter != null)
            {
                int? anonymousDataEntryIntervalId = ServiceLocator<IIntervalServices>.Instance.GetAnonymousDataEntryIntervalId(project.ProjectId, context);
                if (anonymousDataEntryIntervalId == null)
                {
                    throw new Exception("Project Configuration Error: No Interval defined for Anonymous Data Entry");
                }
                // Example: if the project's anonymous interval is 7 and the body sends 8, the
                // error names IntervalId with the value 8.
                if (anonymousDataEntryIntervalId != model.Encounter.IntervalId)
                {
                    throw new WebApiException(ErrorDefinition.General.InvalidParameterValue.ToError("IntervalId", model.Encounter.IntervalId.ToString()));
                }
            }
        }
                
        /// <summary>
        /// Without an account, a caller with a token gets the user linked to its subject, or null
        /// if none is linked, and a caller without a token gets null. With an account, a new user
        /// tied to the subject is built, saved through Update, and that same object is returned.
        /// </summary>
        private static User GetUser(int lastUpdateUserId, int customerId, int projectId, int subjectId, OnboardingContextModel model, SqlContext context)
        {
            var userServices = ServiceLocator<IUserServices>.Instance;
            
            if (model.Account == null)
            {
                if (string.IsNullOrEmpty(model.Authorization))
                {
                    return null;
                }
                
                var userId = userServices.GetUserIdFromSubjectId(subjectId, false, context);
                if (userId == null)
                {
                    return null;
                }
                
                return userServices.Get(userId.Value, false, context);
            }
        
            var user = CreateUser(customerId, subjectId, model.Account);
            userServices.Update(lastUpdateUserId, user, true, true, true, projectId, false, context);
            return user;
        }
        
        /// <summary>
        /// Maps the account model, then sets the fields that onboarding controls: active,
        /// unverified, not a service account, a remote user whose primary customer is the given
        /// one; a null subjectId becomes 0.
        /// </summary>
        private static User CreateUser(int customerId, int? subjectId, AccountModel account)
        {
            var user = account.ToBusinessObject();
            user.IsActive = true;
            user.IsVerified = false;
            user.IsServiceAccount = false;
            user.PrimaryCustomerId = customerId;
            user.SubjectId = subjectId ?? 0;
            user.UserType = UserType.RemoteUser;
            return user;
        }
    }
}
