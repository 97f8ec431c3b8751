namespace PELDEBEX.Library.CommonLibrary
{
    public enum EmailHeaderType
    {
        //custom headers begin with X-
        InfoFloDownloadFromEmailAccount, //Download from Email Account
        /// <summary>
        /// Following the pattern above, these entries map to custom X- headers.
        /// </summary>
        InfoFloEmailDirection,
        InfoFloBccFriendlyString, //Bcc Friendly string
        InfoFloUserId, //User ID
        InfoFloBulkEmailLabel, //Bulk email Label
        InfoFloBulkEmailId, //Bulk email Id
        InfoFloBulkEmailSentId, //Bulk email sent id
        InfoFloEntityType,
        InfoFloEntityId,//Activity Id
        InfoFloOutlookFolderId,//OutlookFolderId
        InfoFloOutlookEntryId,//Outlook email Id
        InfoFloOutlookStoreId,//Outlook store Id

        /// <summary>
        /// From here on, the entries are standard mail header names.
        /// </summary>
        MessageId,
        DeliveryReceipt,
        Importance,
        MimeVersion,
        ContentType,
        ContentTransferEncoding,
        ThreadIndex,
        ContentLanguage,
        DeliveryFailed,
        InReplyTo
    }

    /// <summary>
    /// Values follow the X-Priority scale, where 1 is highest and 5 lowest.
    /// </summary>
    public enum EmailImportance
    {
        High = 1,
        Normal = 3,
        Low = 5
    }
}
