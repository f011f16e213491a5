/*
 * The Bellavex service's request and result types that BellavexProcessor, BellavexUpload and
 * BellavexSyncJobEntry build and read, and the error the service answers a failed request with.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace Alvavex.Bellavex.Api
{
    /// <summary>
    /// A Bellavex account: the name and password of the Basic authorization.
    /// </summary>
    public class BellavexUser
    {
        public BellavexUser(string Name, string Password)
        {
            this.Name = Name;
            this.Password = Password;
        }

        public string Name { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// One file to upload: its path on disk, its bytes and the name it gets in the share.
    /// </summary>
    public class BellavexFileRequest
    {
        public string FilePath { get; set; }
        public byte[] Content { get; set; }
        public string BellavexFileName { get; set; }
    }

    /// <summary>
    /// The options of a new share: where it comes from, its title, the code the user chose and when
    /// it expires.
    /// </summary>
    public class BellavexDeposit
    {
        public string Source { get; set; }
        public string Title { get; set; }
        public string UserDefinedCode { get; set; }
        public bool ExpiredNever { get; set; }
        public DateTime ExpiredDate { get; set; }
    }

    /// <summary>
    /// A created share: its codes, folder and files, the mail that announces it, and what the user
    /// asked to do with it.
    /// </summary>
    public class BellavexResult
    {
        public BellavexResult(string BaseAddress)
        {
        }

        public string BellavexRetrieveCode { get; set; }
        public string BellavexManageCode { get; set; }
        public string Folder { get; set; }
        public long Share { get; set; }
        public BellavexUser User { get; set; }
        public string ManageUser { get; set; }
        public List<KeyValuePair<string, string>> FileIDs { get; set; } = new List<KeyValuePair<string, string>>();
        public string MailBody { get; set; }
        public string MailSubject { get; set; }
        public bool CanceledByUser { get; set; }
        public bool OpenAdminPage { get; set; }
        public bool SendEMail { get; set; }
    }

    /// <summary>
    /// The kinds of error that the service names in its answer.
    /// </summary>
    public enum MessageType
    {
        SystemException,
        ConnectionFailed,
        AuthenticationException,
        LoginException,
        TokenExpiredException,
        TokenExpiredException2,
        InvalidCodeException,
        CodeUsedByRegisteredUserException,
        CodeUsedByAnonUserException,
        CodeUsedByOwnUserException,
        DocumentEncryptedException,
        AccessDeniedException,
        EntryAlreadyExistsException,
        NoObjectException,
        InvalidNameException,
        MaxUploadSizeExceededException,
        InsufficientStorageException,
        RateExceededException,
        ContentForbiddenException,
        InputContentTypeNotSupportedException
    }

    /// <summary>
    /// The service's error answer: {"type": "&lt;MessageType&gt;", "message": "..."}. A body that is not
    /// such JSON, or names an unknown type, is a SystemException with the body as its message.
    /// </summary>
    public class BellavexErrorMessage
    {
        public MessageType Type { get; set; }
        public string Message { get; set; }

        public static BellavexErrorMessage fromJson(string json)
        {
            var Error = new BellavexErrorMessage { Type = MessageType.SystemException, Message = json };
            JSONNode Node = null;
            try { Node = JSON.Parse(json); } catch (Exception) { }
            if (Node is JSONObject Object)
            {
                if (Enum.TryParse(Object["type"].Value, out MessageType Type)) Error.Type = Type;
                if (!string.IsNullOrEmpty(Object["message"].Value)) Error.Message = Object["message"].Value;
            }
            return Error;
        }
    }

    /// <summary>
    /// A request that the service refused, with its answer.
    /// </summary>
    public class BellaVexApiException : Exception
    {
        public BellaVexApiException(BellavexErrorMessage BellavexError) : base(BellavexError.Message)
        {
            this.BellavexError = BellavexError;
        }

        public BellavexErrorMessage BellavexError { get; }
    }
}
