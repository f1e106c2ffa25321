using System;
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Core;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core;

namespace CymeVik.Web.App._mvc.Models.Subjects
{
    /// <summary>
    /// Search parameters displayed in an advanced search.
    /// </summary>
    public class SubjectSearchParameters
    {
        /// <summary>
        /// Gets or sets the enrollment date from.
        /// </summary>
        /// <value>The enrollment date from.</value>
        public DateTime? EnrollmentDateFrom { get; set; }

        /// <summary>
        /// Gets or sets the enrollment date to.
        /// </summary>
        /// <value>The enrollment date to.</value>
        public DateTime? EnrollmentDateTo { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        [ScaffoldColumn(false)]
        public EncryptedValue<int>? ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the project specific id.
        /// </summary>
        /// <value>The project specific id.</value>
        public String ProjectSpecificId { get; set; }

        /// <summary>
        /// Gets or sets the reference id.
        /// </summary>
        /// <value>The reference id.</value>
        public string ReferenceId { get; set; }

        /// <summary>
        /// Gets or sets the screening date from.
        /// </summary>
        /// <value>The screening date from.</value>
        public DateTime? ScreeningDateFrom { get; set; }

        /// <summary>
        /// Gets or sets the screening date to.
        /// </summary>
        /// <value>The screening date to.</value>
        public DateTime? ScreeningDateTo { get; set; }

        /// <summary>
        /// Gets or sets the type of the search.
        /// </summary>
        /// <value>The type of the search.</value>
        public SubjectSearchType SearchType { get; set; }

        /// <summary>
        /// Gets or sets the site id.
        /// </summary>
        /// <value>The site id.</value>
        public int? SiteId { get; set; }

        /// <summary>
        /// Converts from the business model.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>SubjectSearchParameters.</returns>
        public static SubjectSearchParameters FromBusinessModel(Business.Subjects.SubjectSearchParameters parameters)
        {
            // Copies matching properties from the business object into this view model.
            return PropertyMapper.Map<CymeVik.Business.Subjects.SubjectSearchParameters, SubjectSearchParameters>(parameters);
        }

        /// <summary>
        /// Builds the business parameters from the signed-in user, then copies the form values onto
        /// them. The customer and user always come from the authenticated session
        /// and never from posted data.
        /// </summary>
        public CymeVik.Business.Subjects.SubjectSearchParameters ToBusinessModel()
        {
            var authenticatedUserServices = ServiceLocator<IAuthenticatedUserServices>.Instance;

            var detail = new CymeVik.Business.Subjects.SubjectSearchParameters(
                authenticatedUserServices.CustomerId, authenticatedUserServices.UserId);

            // Copies onto the existing detail object, so the values set by the constructor are
            // kept unless a property of the same name overwrites them.
            return PropertyMapper.Map(this, detail);
        }
    }
}
