/*
 * Maps a stored data-entry document to the attachment shape a message carries, identified by its
 * global Guid rather than a numeric id.
 */
using System;
using CymeVik.Business.Documents;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// A document attached to a conversation message.
	/// </summary>
	public class ConversationMessageDocumentModel
	{
		public Guid Id { get; set; }

		public int? ConversationMessageId { get; set; }

		public string FileName { get; set; }

		public CymeVikDateTime LastUpdateDate { get; set; }

		public ConversationMessageDocumentModel()
		{
		}

		public ConversationMessageDocumentModel(DataEntryDocument document)
		{
			Id = document.DocumentGlobalId;
			// ConversationMessageModel compares this value with a message's id to decide which
			// message a document belongs to.
			ConversationMessageId = document.ConversationMessageId;
			FileName = document.FileName;
			// A source with no last update date gives null here instead of a converted value.
			LastUpdateDate = document.LastUpdateDate.HasValue ? (CymeVikDateTime)document.LastUpdateDate.Value : null;
		}
	}
}
