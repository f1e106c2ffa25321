/*
 * Builds a fixed set of sample API models and stores each under the type it stands for, so a
 * caller can look up an example instance by type. The constructor creates Samples and then runs a
 * series of private builders, each adding its own keys. Dictionary.Add throws on a key that is
 * already present, so each type can be registered only once. The sample ids line up across
 * builders, with customer 100 owning site 200, so the examples look related.
 */
using CymeVik.Business.Customers;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Models;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Customer = CymeVik.Business.Customers.Customer;
using SessionModel = CymeVik.Web.Services.Controllers.Stxapi.Models.SessionModel;

namespace CymeVik.Web.Services
{
	public class SampleConfiguration
	{
		/// <summary>
		/// Collection samples are keyed by IQueryable&lt;T&gt;, but the stored value is an
		/// in-memory List&lt;T&gt; wrapped with AsQueryable, so callers get a queryable over
		/// exactly the listed items.
		/// </summary>
		public Dictionary<Type, object> Samples { get; set; }

		public SampleConfiguration()
		{
			// The dictionary must exist before the builders run, because every builder adds
			// straight into it.
			Samples = new Dictionary<Type, object>();
			InitializeBusinessObjects();
		}

		private void InitializeBusinessObjects()
		{
			CreateCustomers();
			CreateSites();
			CreateScheduledEncounters();
			CreateSessions();
			CreateUsers();
			CreateVariableGroupSummaries();
		}

		private void CreateVariableGroupSummaries()
		{
			var subjectVariableGroupSummary = new SubjectVariableGroupSummary(100, 1);
			subjectVariableGroupSummary.VariableGroupName = "Variable Group 1";
			subjectVariableGroupSummary.Category = VariableGroupCategory.SubjectVariableGroups;
			subjectVariableGroupSummary.DataCompletionStatus = DataCompletionStatus.None;
			subjectVariableGroupSummary.DisplayOrder = 1;
			subjectVariableGroupSummary.RequiredVariableCount = 53;
			subjectVariableGroupSummary.RequiredVariableValueCount = 27;
			Samples.Add( typeof(SubjectVariableGroupSummaryModel),
						 new SubjectVariableGroupSummaryModel( subjectVariableGroupSummary ) );
			// The second list item is built from the same summary, and its initializer overrides
			// only the name, the display order and the required value count. The two items
			// therefore differ in just those three fields.
			Samples.Add( typeof(IQueryable<SubjectVariableGroupSummaryModel>),
						 new List<SubjectVariableGroupSummaryModel>() {
							 new SubjectVariableGroupSummaryModel( subjectVariableGroupSummary ),
							 new SubjectVariableGroupSummaryModel( subjectVariableGroupSummary ) {
								 Name = "Variable Group 2",
								 DisplayOrder = 2,
								 RequiredVariableValueCount = 32
							 }
						 }.AsQueryable() );
		}

		private void CreateCustomers()
		{
			var customer = new Customer();
			customer.CustomerId = 100;
			customer.CustomerName = "ABC Clinic";
			// DateTime.Now makes the sample timestamp the local time at construction, so it
			// differs between instances; the site and session samples do the same.
			customer.LastUpdateDate = DateTime.Now;

			Samples.Add( typeof(CustomerModel), new CustomerModel( customer ) );
		}

		private void CreateSites()
		{
			var site = new Site();
			site.CustomerId = 100;
			site.SiteId = 200;
			site.SiteName = "Austin";
			site.Description = "The greatest place on ear";
			site.SiteCode = "ABC-AUS";
			site.LastUpdateDate = DateTime.Now;
			Samples.Add( typeof(SiteModel), new SiteModel( site ) );
		}


		private void CreateScheduledEncounters()
		{
			// DateTime.Parse uses the invariant culture, so these month-first dates parse the same
			// under any server culture.
			var expectedDateRange = new IntervalTargetDateRanges(DateTime.Parse("11/10/2013", CultureInfo.InvariantCulture),
				DateTime.Parse("11/24/2013", CultureInfo.InvariantCulture), DateTime.Parse("11/17/2013", CultureInfo.InvariantCulture));
			var intervalEncounter = new IntervalEncounter(100, 200) {
				EncounterDate = DateTime.Parse("11/17/2013", CultureInfo.InvariantCulture),
				ExpectedDateRange = expectedDateRange
			};
			var apiScheduledEncounterModel = new ApiScheduledEncounterModel(100, 200, 400, intervalEncounter,
				new List<ApiReportModel> {
					new ApiReportModel(101, "Report 1", "The description for report 1."),
					new ApiReportModel(102, "Report 2", "The description for report 2.")
				});
			Samples.Add( typeof( ApiScheduledEncounterModel ),
				apiScheduledEncounterModel );
			// The same encounter instance is listed twice, so both queryable items are one and the
			// same object.
			Samples.Add( typeof( IQueryable<ApiScheduledEncounterModel> ),
						 new List<ApiScheduledEncounterModel>() {
							 apiScheduledEncounterModel,
							 apiScheduledEncounterModel
						 }.AsQueryable() );
		}

		private void CreateSessions()
		{
			var session = new Session(100, 200, 300, null, DateTime.Now, 30, DateTime.Now, DateTime.Now, "192.168.0.1", null, 400);
			Samples.Add(typeof(SessionModel), new SessionModel( session ) );
		}

		private void CreateUsers()
		{
			var user = new User();
			user.PrimaryCustomerId = 100;
			user.UserTypeId = 1;
			user.UserId = 101;
			user.Username = "jdoe";
			user.FirstName = "John";
			user.MiddleInitial = "M";
			user.LastName = "Doe";
		}
	}
}
