using System;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// A login session. Only ProjectId (the session's authorized project) is taken from a body;
	/// the other values are the server's.
	/// </summary>
	public class SessionModel
	{
		public int Id { get; set; }

		public int CustomerId { get; set; }

		public int UserId { get; set; }

		public string Username { get; set; }

		public int? SubjectId { get; set; }

		public int? PortalId { get; set; }

		public string PortalName { get; set; }

		public int? ProjectId { get; set; }

		public string IpAddress { get; set; }

		public CymeVikDateTime StartTime { get; set; }

		public CymeVikDateTime ExpirationDate { get; set; }

		public int TimeoutMinutes { get; set; }

		public int RemainingSeconds { get; set; }

		public SessionModel()
		{
		}

		public SessionModel(Session session)
		{
			Id = session.SessionId;
			CustomerId = session.CustomerId;
			UserId = session.UserId;
			Username = session.Username;
			SubjectId = session.SubjectId;
			PortalId = session.PortalId;
			PortalName = session.PortalName;
			ProjectId = session.AuthorizedProjectId;
			IpAddress = session.IpAddress;
			StartTime = session.StartTime;
			ExpirationDate = session.ExpirationDate;
			TimeoutMinutes = session.TimeoutMinutes;
			// An expired session has no seconds left, never a negative count.
			RemainingSeconds = Math.Max(0, (int)(session.ExpirationDate - DateTime.Now).TotalSeconds);
		}

		public void SetUpdateablePropertiesOnBusinessObject(Session session)
		{
			session.AuthorizedProjectId = ProjectId;
		}
	}
}
