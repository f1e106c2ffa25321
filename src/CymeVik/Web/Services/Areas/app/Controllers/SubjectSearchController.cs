/*
 * Serves the subject search page and its AJAX endpoints. Index builds the page from the user's
 * saved subject filter, or from the submitted criteria for an ad-hoc search, and stamps it with
 * the session's customer, user and role-derived properties. It then loads the project, variable
 * groups, variables and permitted sites. GetResults runs the search: it validates the input,
 * converts a date filter value back to neutral format and reapplies role properties, then saves
 * the filter before sorting and paging the results and rendering the current page into HTML inside
 * a JSON reply. The autocomplete and variable endpoints return plain JSON lists, and both Index
 * and GetVariables load variables through GetVariablesFromDatabase.
 */
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.App._mvc.Models;
using CymeVik.Web.App._mvc.Models.SubjectSearch;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.Model;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CymeVik.Web.Services.Areas.app.Controllers {
    public class SubjectSearchController : ControllerBase {

        /// <summary>
        /// Shows the view for the given model.
        /// </summary>        
        public ActionResult Back( FormModelBase model ) {
            return this.View( model );
        }

        /// <summary>
        /// Entry point to Subject Search.  Sets up filter and performs search if necessary.
        /// </summary>
        public ActionResult Index( IndexModel model ) {
            // For a normal visit the submitted Parameters are replaced entirely by the saved
            // filter for the submitted ProjectId; only the project id is read from the incoming
            // parameters before the replacement.
            if( model.AdHocSearch == false ) {
                model.Parameters = ServiceLocator<IUserPreferenceServices>.Instance.GetSubjectFilter( model.Parameters.ProjectId );
            } else {
                // An ad-hoc search keeps the submitted criteria and takes only ShowDetails from
                // the saved filter, so viewing ad-hoc results does not overwrite the stored filter
                // fields.
                SubjectSearchParameters persistedParams = ServiceLocator<IUserPreferenceServices>.Instance.GetSubjectFilter(model.Parameters.ProjectId);
                model.Parameters.ShowDetails = persistedParams.ShowDetails;
                model.Parameters.PerformSearch = true;
            }
            // Customer and user ids come from the current session rather than from the request, so
            // values posted by the client are overwritten.
            CymeVikPrincipal principal = CymeVikPrincipal.Current;
            model.Parameters.CustomerId = principal.Session.CustomerId;
            model.Parameters.UserId = principal.Session.UserId;

            // Role assignments are requested for the session's customer with the other two
            // arguments left null, and SetRoleRelatedProperties derives the parameters'
            // role-dependent settings from them.
            IEnumerable<UserRoleAssignment> roleAssignments = principal.SecurityContext.GetRoleAssignments( principal.Session.CustomerId, null, null );
            
            model.Parameters.SetRoleRelatedProperties( principal.Session.CustomerId, roleAssignments );

            // Without a project, Project, VariableGroups and Variables are left unset, and the
            // variable filter value is not converted.
            if( model.Parameters.ProjectId != null ) {
                model.Project = ServiceLocator<ICacheServices>.Instance.GetProjectValue( model.Parameters.ProjectId.Value );
                model.VariableGroups = IndexModel.CreateVariableGroupListItems( ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsWithSubjectSearchVariablesForProject( model.Parameters.ProjectId.Value ) );
                
                if ( model.Parameters.FilterByVariableGroupId != null ) {
                    model.Variables = GetVariablesFromDatabase( model.Parameters.ProjectId.Value, model.Parameters.FilterByVariableGroupId.Value );

                    // A date conversion only happens when a variable and a non-empty value are
                    // both set and the variable is found in the loaded list; if it is missing, the
                    // null-conditional makes the type check fail and the value stays as stored.
                    if ( model.Parameters.FilterByVariableId != null && !string.IsNullOrEmpty( model.Parameters.FilterByValue ) ) {
                        IVariable filteredVariable = model.Variables.FirstOrDefault( v => v.VariableId == model.Parameters.FilterByVariableId.Value );                        
                        if ( filteredVariable?.VariableType == VariableType.Date ) {
                            // The saved filter holds dates in neutral format, and this converts
                            // the value to the current culture for display; GetResults converts it
                            // back before searching.
                            model.Parameters.FilterByValue = DateUtils.ConvertNeutralDateToCurrentCultureNullIfFail(model.Parameters.FilterByValue);
                        }
                    }
                }
            }

            // Only sites where the user holds SubjectManagement or SubjectManagementReader are
            // offered in the site list.
            IEnumerable<IEntity> siteList = GetSites( model.Parameters.ProjectId, UserRole.SubjectManagement, UserRole.SubjectManagementReader );
            model.SiteListItems = FormUtils.GetSelectListItems( siteList );

            return this.View( model );
        }

        public JsonResult GetReferenceIds( int? projectId, string term ) {
            var principal = CymeVikPrincipal.Current;
            int customerId = principal.Session.CustomerId;
            // The user id here comes from principal.UserId, while Index uses
            // principal.Session.UserId.
            int userId = principal.UserId;

            List<string> referenceIds = ServiceLocator<ISubjectServices>.Instance.GetReferenceIdAutocomplete( userId, customerId, projectId, term );
            return this.Json( referenceIds, JsonRequestBehavior.AllowGet );
        }

        public JsonResult GetProjectSubjectIds( int? projectId, string term ) {
            var principal = CymeVikPrincipal.Current;
            int userId = principal.UserId;

            // When no project is given the service is not called and an empty JSON array is
            // returned.
            IEnumerable<string> projectIds = ( projectId == null ) ? new List<string>() : ServiceLocator<IProjectSubjectServices>.Instance.GetProjectSpecificIdAutocomplete( userId, projectId.Value, term );
            return this.Json( projectIds, JsonRequestBehavior.AllowGet );
        }

        [HttpPost]
        public ActionResult GetResults( IndexModel model ) {
            // Each invalid field is returned with its key and error collection, and no search or
            // filter save takes place.
            if ( !ModelState.IsValid ) {
                var errorList = ModelState.Where( x => x.Value.Errors.Count > 0 ).Select( x => new { x.Key, x.Value.Errors } ).ToArray();
                return this.Json( new { errors = errorList } );
            }

            var searchParams = model.Parameters;
            // If there are no parameters or PerformSearch is false, the action skips everything
            // below and returns a JSON empty string.
            if (searchParams != null && model.PerformSearch) {
                var reSaveParameters = false;

                //Filter by variable has DateTime value and filterByVariableValIsDate property is not initalized so it has default value false. 
                //We need to init filterByVariableValIsDate and convert date
                //ajax data property that is used controller here converts date to en-US culture. It was working before because
                //there was control that is initalizing filterByVariableValIsDate so it had true value.
                //So for date variables we need to init filterByVariableValIsDate the same as doing in IndexModel.cs.
                if (searchParams.FilterByVariableId != null
                    && searchParams.FilterOperator != SearchFilterOperator.IsNull && searchParams.FilterOperator != SearchFilterOperator.IsNotNull
                    && ServiceLocator<IVariableServices>.Instance.GetVariableType(searchParams.FilterByVariableId.Value, null) == VariableType.Date) {
                        // IsNull and IsNotNull carry no value, so they are excluded above; for
                        // other operators a conversion failure becomes a HandledException with
                        // InvalidDate that carries the rejected value.
                        try { searchParams.FilterByValue = DateUtils.ConvertCurrentCultureDateToNeutral(searchParams.FilterByValue); } catch (Exception ex){
                            throw new HandledException(ex, ErrorCode.InvalidDate, searchParams.FilterByValue);
                    }
                }
                
                // The model's PerformSearch flag is copied onto the parameters so the saved filter
                // records it.
                searchParams.PerformSearch = model.PerformSearch;

                var principal = CymeVikPrincipal.Current;
                var customerId = principal.Session.CustomerId;
                // Role-related properties are recomputed from the session here, the same way Index
                // does, before the parameters are saved or searched.
                var roleAssignments = principal.SecurityContext.GetRoleAssignments( principal.Session.CustomerId, null, null );
                searchParams.SetRoleRelatedProperties( customerId, roleAssignments );

                //If this is not an ad-hoc search means that filters has been change
                //and we need to update SubjectSearchFilter
                if (model.AdHocSearch == false)
                    ServiceLocator<IUserPreferenceServices>.Instance.SetSubjectFilter(searchParams);
                else {
                    // For an ad-hoc search the stored filter is reloaded and saved back with only
                    // ShowDetails changed, so the ad-hoc criteria are never persisted.
                    SubjectSearchParameters persistedParams = ServiceLocator<IUserPreferenceServices>.Instance.GetSubjectFilter(model.Parameters.ProjectId);
                    persistedParams.ShowDetails = searchParams.ShowDetails;
                    ServiceLocator<IUserPreferenceServices>.Instance.SetSubjectFilter(persistedParams);
                }

                List<SubjectSearchResult> unsortedResults = ServiceLocator<ISubjectServices>.Instance.FindSubjects( searchParams );

                // Without a sort expression the results are ordered by ReferenceId ascending.
                if(string.IsNullOrEmpty(model.SortExpression))
                    model.SortExpression = "ReferenceId asc";

                List<SubjectSearchResult> sortedResults = LinqUtils.SortCollection(unsortedResults, model.SortExpression );
                // Page number defaults to 1, and page size comes from the user's
                // NumberOfItemsPerPage preference.
                int currentPageNumber = model.PageNumber ?? 1;
                int maxResultsPerPage = new SessionManager().UserPreference.NumberOfItemsPerPage;
                PagingInfo<SubjectSearchResult> pagingInfo = new PagingInfo<SubjectSearchResult>( sortedResults, maxResultsPerPage, currentPageNumber );
                IEnumerable<SubjectSearchResult>  currentPageResults = pagingInfo.CurrentPageResults;

                // Sorting and paging happen before this call, so identifying values are removed
                // only from the rows on the current page.
                ServiceLocator<ISubjectServices>.Instance.RemoveIdentifyingValuesIfNecessary(searchParams.ShowNamesForSubjectsNotInAnyProject, currentPageResults);
        
                var getResultsModel = new GetResultsModel();
                getResultsModel.PagingInfo = pagingInfo;
                // Results holds rendered HTML from the _Results partial, not the result objects;
                // PagingInfo travels alongside it.
                getResultsModel.Results = GetSearchResultHtml( searchParams, currentPageResults );

                return this.Json( getResultsModel, JsonRequestBehavior.AllowGet );
            }

            return this.Json( "" );
        }

        /// <summary>
        /// Gets the current variables of a variable group as JSON.
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="variableGroupId">The variable group</param>
        [HttpPost]
        public ActionResult GetVariables( int projectId, int variableGroupId ) {
            List<IVariableExt> variableResults = GetVariablesFromDatabase( projectId, variableGroupId );
            return this.Json( variableResults, JsonRequestBehavior.AllowGet );
        }

        #region JSON Only Partials

        /// <summary>
        /// Renders the _Results partial into a string for JSON transport; Project is filled from
        /// the cache only when the parameters name a project.
        /// </summary>
        private string GetSearchResultHtml( SubjectSearchParameters parameters, IEnumerable<SubjectSearchResult> searchResults ) {
            ICacheServices cacheSvc = ServiceLocator<ICacheServices>.Instance;
            ResultsModel viewModel = new ResultsModel();

            if(parameters.ProjectId.HasValue)
                viewModel.Project = cacheSvc.GetProjectValue(parameters.ProjectId.Value);

            viewModel.Parameters = parameters;            
            viewModel.Results = searchResults;

            return this.RenderPartialViewToString( "_Results", viewModel );
        }

        #endregion

        #region Private Utility Methods

        /// <summary>
        /// Builds a distinct site list from the principal's role assignments: the customer must
        /// match, a null projectId accepts any project, only assignments with a site count, and the
        /// role must be one of those passed. For example, two assignments to the same site with
        /// reader and manager roles produce one entry, named from the first.
        /// </summary>
        private static IEnumerable<IEntity> GetSites( int? projectId, params UserRole[] roles ) {
            List<IEntity> sites = new List<IEntity>();
            var principal = CymeVikPrincipal.Current;
            var customerId = principal.Session.CustomerId;
            foreach ( var roleAssignment in principal.SecurityContext.RoleAssignments.Where( r => r.CustomerId == customerId && ( projectId == null || r.ProjectId == projectId ) && r.SiteId != null && roles.Contains( r.Role ) ) ) {
                if ( !sites.Any( r => r.EntityId == roleAssignment.SiteId.Value ) ) {
                    sites.Add( new EntityImpl( roleAssignment.SiteId.Value, roleAssignment.SiteName ) );
                }
            }
            return sites;
        }

        /// <summary>
        /// Shared by Index and GetVariables so both load the same current variables for a project
        /// and variable group.
        /// </summary>
        private static List<IVariableExt> GetVariablesFromDatabase(int projectId, int variableGroupId ) {
            return ServiceLocator<IVariableServices>.Instance.GetAllCurrentVariablesForVariableGroup( projectId, variableGroupId, true );
        }

        #endregion
    }
}
