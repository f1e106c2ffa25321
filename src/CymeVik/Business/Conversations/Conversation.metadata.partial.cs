/*
 * Describes each mapped Conversation column as a PropertyMetadata entry giving its name, a flag,
 * an optional length and a CLR type, held in one shared instance reached through
 * Conversation.Metadata.
 */
namespace CymeVik.Business.Conversations
{
    public partial class Conversation
    {
        public class ClassMetadata
        {
            /// <summary>
            /// Created once when the class is first used; with the constructor private, this is the
            /// only instance.
            /// </summary>
            public static ClassMetadata Instance { get; } = new ClassMetadata();

            public Common.Core.Entities.PropertyMetadata ConversationId =
                new Common.Core.Entities.PropertyMetadata("ConversationId", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata CustomerId =
                new Common.Core.Entities.PropertyMetadata("CustomerId", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata ProjectId =
                new Common.Core.Entities.PropertyMetadata("ProjectId", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata CreateByUserId =
                new Common.Core.Entities.PropertyMetadata("CreateByUserId", true, null, typeof (int));

            /// <summary>
            /// The 80 matches the varchar(80) limit on the Topic column; entries for columns
            /// without a length pass null.
            /// </summary>
            public Common.Core.Entities.PropertyMetadata Topic =
                new Common.Core.Entities.PropertyMetadata("Topic", true, 80, typeof (string));

            public Common.Core.Entities.PropertyMetadata CreateDate =
                new Common.Core.Entities.PropertyMetadata("CreateDate", true, null, typeof (System.DateTime));

            /// <summary>
            /// The flag is false only here and for CloseDate, the two nullable columns; the type is
            /// given as int although the property is int?.
            /// </summary>
            public Common.Core.Entities.PropertyMetadata CloseByUserId =
                new Common.Core.Entities.PropertyMetadata("CloseByUserId", false, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata CloseDate =
                new Common.Core.Entities.PropertyMetadata("CloseDate", false, null, typeof(System.DateTime));

            public Common.Core.Entities.PropertyMetadata GlobalId =
                new Common.Core.Entities.PropertyMetadata("GlobalId", true, null, typeof (System.Guid));

            public Common.Core.Entities.PropertyMetadata LastUpdateDate =
                new Common.Core.Entities.PropertyMetadata("LastUpdateDate", true, null, typeof (System.DateTime));

            private ClassMetadata()
            {
            }
        }
    }
}
