using System;
using System.Linq;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    /// <summary>
    /// An adverse event.
    /// </summary>
    public class AdverseEventModel
    {
        /// <summary>
        /// Gets or sets the date the adverse event began.
        /// </summary>
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// Gets or sets the causality, i.e., perceived relatedness to the study treatment.
        /// </summary>
        public Causality? Causality { get; set; }

        /// <summary>
        /// Gets or sets a description of the adverse event.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the date the adverse event ended.
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets whether the adverse event was expected as described in the informed consent form.
        /// </summary>
        public bool Expected { get; set; }

        /// <summary>
        /// Gets or sets the global identifier (GUID) of the adverse event.
        /// </summary>
        public Guid GlobalId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the adverse event.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the last date the record was modified.
        /// </summary>
        public DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the user who last modified the record.
        /// </summary>
        public int LastUpdateUserId { get; set; }

        /// <summary>
        /// Gets or sets the name of the adverse event.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the project the adverse event is associated with.
        /// </summary>
        public int ProjectId { get; set; }

        /// <summary>
        /// Gets or sets whether the adverse event was required to be reported under the study protocol.
        /// </summary>
        public bool Required { get; set; }

        /// <summary>
        /// Gets or sets whether the adverse event has resolved.
        /// </summary>
        public bool Resolved { get; set; }

        /// <summary>
        /// Gets or sets the seriousness of the adverse event.
        /// </summary>
        public Seriousness? Seriousness { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the subject who experienced the adverse event.
        /// </summary>
        public int SubjectId { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="AdverseEventModel" /> class.
        /// </summary>
        public AdverseEventModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdverseEventModel" /> class with the specified 
        /// <paramref name="row">data row</paramref>.
        /// </summary>
        /// <param name="row">A <see cref="AdverseEventDataSet.AdverseEventRow" /> instance.</param>
        public AdverseEventModel(AdverseEventDataSet.AdverseEventRow row)
        {
            Id = row.AdverseEventId;
            SubjectId = row.SubjectId;
            ProjectId = row.ProjectId;
            // Typed dataset columns throw when read while null, so each nullable column is tested
            // with its Is...Null() check before reading; a null seriousness maps to a null enum
            // rather than value zero.
            Seriousness = row.IsSeriousnessIdNull() ? null : (Seriousness?) row.SeriousnessId;
            // Same null guard as seriousness; the stored integer is cast straight to the enum, so
            // an id with no matching member still passes through as a bare number.
            Causality = row.IsCausalityIdNull() ? null : (Causality?) row.CausalityId;
            Resolved = row.IsResolved;
            Required = row.IsRequired;
            Expected = row.IsEventExpected;
            Name = row.AdverseEventName;
            // A null description stays null in the model instead of becoming an empty string.
            Description = row.IsAdverseEventDescriptionNull() ? null : row.AdverseEventDescription;
            BeginDate = row.BeginDate;
            // An open-ended event has no end date, so EndDate stays null rather than a default
            // date.
            EndDate = row.IsEndDateNull() ? null : (DateTime?) row.EndDate;
            LastUpdateUserId = row.LastUpdateUserId;
            LastUpdateDate = row.LastUpdateDate;
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="AdverseEvent" /> class that matches the model. 
        /// Either loads the existing record from the data store or creates a new instance.
        /// </summary>
        /// <param name="userId">The identifier for the user updating the record in the datastore.</param>
        /// <param name="projectId">The identifier for the project the adverse event is associated with.</param>
        /// <param name="subjectId">The identifier for the subject the adverse event is associated with.</param>
        /// <param name="adverseEventId">
        ///     (Optional) The identifier for the adverse event. Set to <c>null</c> to create a new record in the 
        ///     datastore.
        /// </param>
        /// <returns>A new <see cref="AdverseEvent" /> instance that matches the model.</returns>
        public AdverseEvent ToBusinessObject(int userId, int projectId, int subjectId, int? adverseEventId)
        {
            // With no id a fresh record is built for the user; with an id the stored record is
            // loaded first so fields not mapped below keep their stored values. Only the loaded
            // record takes the client's LastUpdateDate, which the business layer can compare
            // against the stored one.
            AdverseEvent item = !adverseEventId.HasValue
                ? new AdverseEvent(userId)
                : new AdverseEvent(userId, ServiceLocator<IAdverseEventServices>.Instance.Get(projectId, 
                    subjectId, adverseEventId.Value)) 
                {
                    LastUpdateDate = LastUpdateDate,
                };

            // The project and subject come from the method arguments, not from the model's own
            // ProjectId and SubjectId, so a payload cannot move an event to another subject.
            item.ProjectId = projectId;
            item.SubjectId = subjectId;
            // A null enum casts to a null id, clearing the stored seriousness or causality on an
            // update.
            item.SeriousnessId = (int?) Seriousness;
            item.CausalityId = (int?) Causality;
            item.IsResolved = Resolved;
            item.IsRequired = Required;
            item.IsEventExpected = Expected;
            item.AdverseEventName = Name;
            item.AdverseEventDescription = Description;
            item.BeginDate = BeginDate;
            // Every mapped field is overwritten, so an update payload must carry all values; an
            // omitted EndDate or Description becomes null.
            item.EndDate = EndDate;
           
            return item;
        }
    }
}
