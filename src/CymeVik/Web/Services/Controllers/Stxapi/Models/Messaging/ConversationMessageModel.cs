/*
 * Turns stored conversation messages into client models, each holding only the documents whose
 * ConversationMessageId equals its own id. Create takes a batch of messages with one shared pool
 * of documents, and the per-message constructor filters that pool once for each message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Conversations;
using CymeVik.Business.Documents;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// A message in a conversation with the documents attached to it.
	/// </summary>
	public class ConversationMessageModel
	{
		public int Id { get; set; }

		public int ConversationId { get; set; }

		public int UserId { get; set; }

		public ConversationMessageType Type { get; set; }

		public string Text { get; set; }

		public CymeVikDateTime CreateDate { get; set; }

		public CymeVikDateTime DeleteDate { get; set; }

		public CymeVikDateTime LastUpdateDate { get; set; }

		public IEnumerable<ConversationMessageDocumentModel> Documents { get; set; }

		public ConversationMessageModel()
		{
		}

		/// <summary>
		/// Only the documents attached to this message are kept.
		/// </summary>
		public ConversationMessageModel(ConversationMessage message, IEnumerable<DataEntryDocument> documents)
		{
			Id = message.ConversationMessageId;
			ConversationId = message.ConversationId;
			UserId = message.UserId;
			Type = message.Type;
			Text = message.Text;
			CreateDate = message.CreateDate;
			// A message with no DeleteDate value gets null here.
			DeleteDate = message.DeleteDate.HasValue ? (CymeVikDateTime)message.DeleteDate.Value : null;
			LastUpdateDate = message.LastUpdateDate;
			// A null document set gives an empty list. Documents with a null ConversationMessageId
			// never match, since a null int? never equals an int.
			Documents = (documents ?? Enumerable.Empty<DataEntryDocument>())
				.Where(d => d.ConversationMessageId == message.ConversationMessageId)
				.Select(d => new ConversationMessageDocumentModel(d))
				.ToList();
		}

		public static IEnumerable<ConversationMessageModel> Create(IEnumerable<ConversationMessage> messages, IEnumerable<DataEntryDocument> documents)
		{
			// Materializing the documents once means each message scans the same list instead of
			// re-enumerating the source. With 3 messages and 5 documents that is 15 comparisons in
			// all.
			IList<DataEntryDocument> documentList = (documents ?? Enumerable.Empty<DataEntryDocument>()).ToList();
			return messages.Select(m => new ConversationMessageModel(m, documentList)).ToList();
		}
	}
}
