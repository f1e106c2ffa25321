/*
 * Converts a conversation both ways. The constructor flattens a stored conversation and its users
 * into the client shape, and ToBusinessObject rebuilds one from a request body using the id from
 * the route. Each participant passes through ConversationUserModel in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Conversations;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// A conversation between users of one customer's project, with the users taking part.
	/// </summary>
	public class ConversationModel
	{
		public int Id { get; set; }

		public int CustomerId { get; set; }

		public int ProjectId { get; set; }

		public string Topic { get; set; }

		public int CreateByUserId { get; set; }

		public string CreateByUserFirstName { get; set; }

		public string CreateByUserLastName { get; set; }

		public CymeVikDateTime CreateDate { get; set; }

		public int? CloseByUserId { get; set; }

		public CymeVikDateTime CloseDate { get; set; }

		public CymeVikDateTime LastMessageTime { get; set; }

		public IEnumerable<ConversationUserModel> Users { get; set; }

		public ConversationModel()
		{
		}

		public ConversationModel(Conversation conversation)
		{
			Id = conversation.ConversationId;
			CustomerId = conversation.CustomerId;
			ProjectId = conversation.ProjectId;
			Topic = conversation.Topic;
			CreateByUserId = conversation.CreateByUserId;
			CreateByUserFirstName = conversation.CreateByUserFirstName;
			CreateByUserLastName = conversation.CreateByUserLastName;
			CreateDate = conversation.CreateDate;
			CloseByUserId = conversation.CloseByUserId;
			// Close and last-message times with no value come through as null.
			CloseDate = conversation.CloseDate.HasValue ? (CymeVikDateTime)conversation.CloseDate.Value : null;
			LastMessageTime = conversation.LastMessageTime.HasValue ? (CymeVikDateTime)conversation.LastMessageTime.Value : null;
			// When the stored conversation has no user collection, Users stays null rather than
			// becoming an empty list.
			Users = conversation.Users?.Select(u => new ConversationUserModel(u)).ToList();
		}

		/// <summary>
		/// The conversation id is the route's, not the body's.
		/// </summary>
		public Conversation ToBusinessObject(int conversationId)
		{
			// The creator's names, CreateDate and LastMessageTime are not set on the result. Every
			// user gets the route id, whatever ConversationId the body gave it.
			return new Conversation
			{
				ConversationId = conversationId,
				CustomerId = CustomerId,
				ProjectId = ProjectId,
				Topic = Topic,
				CreateByUserId = CreateByUserId,
				CloseByUserId = CloseByUserId,
				CloseDate = CloseDate,
				Users = Users?.Select(u => u.ToBusinessObject(conversationId)).ToList()
			};
		}
	}
}
