/*
 * Request body carrying a participation type and the reason for the change.
 */
using CymeVik.Business.Subjects;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	public class ProjectSubjectParticipationModel
	{
		public ParticipationType Participation { get; set; }

		public string ChangeReason { get; set; }
	}
}
