/*
 * Maps each EmailHeaderType value to the text of a mail header name: twelve custom X-InfoFlo names
 * and ten standard ones. The table is built once in the static constructor, and GetHeaderName is a
 * plain dictionary lookup.
 */
using System.Collections.Generic;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Mapping Eamil header type to a Custom Header model
    /// </summary>
    public class InternalEmailHeaderType
    {
        /// <summary>
        /// Private and assigned only by the static constructor, so the table is fixed after type
        /// initialization.
        /// </summary>
        private static IDictionary<EmailHeaderType, string> EmailHeaderTypeDictionary { get; set; }

        /// <summary>
        /// The runtime runs this once, before the first access to the class, and other threads wait
        /// for it to finish.
        /// </summary>
        static InternalEmailHeaderType()
        {
            // Collection-initializer entries go through Add, so a repeated key would throw during
            // type initialization and make every later use of the class fail.
            var dict = new Dictionary<EmailHeaderType, string>
                       {
                            { EmailHeaderType.InfoFloDownloadFromEmailAccount, "X-InfoFlo-DownloadFromEmailAccount" }, 
                            { EmailHeaderType.InfoFloEmailDirection, "X-InfoFlo-EmailDirection" }, 
                            { EmailHeaderType.InfoFloBccFriendlyString, "X-InfoFlo-BccFriendlyString" }, 
                            { EmailHeaderType.InfoFloUserId, "X-InfoFlo-UserId" }, 
                            { EmailHeaderType.InfoFloBulkEmailLabel, "X-InfoFlo-BulkEmailLabel" }, 
                            { EmailHeaderType.InfoFloBulkEmailId, "X-InfoFlo-BulkEmailId" }, 
                            { EmailHeaderType.InfoFloBulkEmailSentId, "X-InfoFlo-BulkEmailSentId" }, 
                            { EmailHeaderType.InfoFloEntityType, "X-InfoFlo-EntityType" }, 
                            { EmailHeaderType.InfoFloEntityId, "X-InfoFlo-EntityId" }, 
                            { EmailHeaderType.InfoFloOutlookFolderId, "X-InfoFlo-OutlookFolderId" }, 
                            { EmailHeaderType.InfoFloOutlookEntryId, "X-InfoFlo-OutlookEntryId" }, 
                            { EmailHeaderType.InfoFloOutlookStoreId, "X-InfoFlo-OutlookStoreId" }, 

                            { EmailHeaderType.MessageId, "Message-Id" }, 
                            { EmailHeaderType.DeliveryReceipt, "Disposition-Notification-To" }, 
                            { EmailHeaderType.Importance, "Importance" }, 
                            { EmailHeaderType.MimeVersion, "MIME-Version" }, 
                            { EmailHeaderType.ContentType, "Content-type" }, 
                            { EmailHeaderType.ContentTransferEncoding, "Content-Transfer-Encoding" }, 
                            { EmailHeaderType.ThreadIndex, "Thread-Index" }, 
                            { EmailHeaderType.ContentLanguage, "Content-Language" }, 
                            { EmailHeaderType.DeliveryFailed, "X-Failed-Recipients" }, 
                            { EmailHeaderType.InReplyTo, "In-Reply-To" },
                       };
            
            // Assigned only after every entry is added, so the property is never seen holding a
            // partial table.
            EmailHeaderTypeDictionary = dict;
        }

        /// <summary>
        /// Gets the Custom Header as a string
        /// </summary>
        /// <param name="emailHeaderType"></param>
        /// <returns></returns>
        public static string GetHeaderName(EmailHeaderType emailHeaderType)
        {
            // The indexer throws KeyNotFoundException for any enum value not among the 22 keys
            // above, including undefined numeric casts.
            return EmailHeaderTypeDictionary[emailHeaderType];
        }
    }
}
