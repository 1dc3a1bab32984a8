using System;
using System.Collections.Generic;

namespace RenvoLix.Model.MediaShareAdapter
{
    /// <summary>
    /// The sharing hosts the program knows, one per host adapter class.
    /// </summary>
    public enum eHostIdentity
    {
        UNKNOWN,
        YOUTUBE,
        GOFISH,
        MICROSOFT,
        ALLANOR,
        YOUSENDIT
    }

    /// <summary>
    /// How many targets are installed and whether each has one account (resolved) or more.
    /// </summary>
    public enum eMediaShareStatus
    {
        STATUS_NONE,
        STATUS_NOTARGET,
        STATUS_ONETARGET_ACCOUNTRESOLVED,
        STATUS_ONETARGET_MOREACCOUNT,
        STATUS_MORETARGET_ACCOUNTRESOLVED,
        STATUS_MORETARGET_MOREACCOUNT
    }

    public enum eValidationState
    {
        VALIDATION_NONE,
        VALIDATION_PROCESSING,
        VALIDATION_SUCCESS
    }

    /// <summary>
    /// The answer to a length limit warning: go on (PASS), edit the movie (EDIT) or choose the
    /// targets again (SEL).
    /// </summary>
    public enum eUploadLimitCheckResult
    {
        PASS,
        EDIT,
        SEL
    }

    /// <summary>
    /// The sign-up form of a new e-mail transfer account, written into the host's property bag
    /// under the field names.
    /// </summary>
    public struct YSIAccountInfo
    {
        public string firstname;
        public string lastname;
        public string email;
        public string password;
        public string country;
        public string gender;
        public string usage;
        public string age;
        public string promo_code;
        public string company;
        public string dropbox_id;
    }

    /// <summary>
    /// The recipients and the message of an e-mail transfer upload.
    /// </summary>
    public class RoxioeWireParameter
    {
        public List<string> emails = new List<string>();
        public string comments = "";
    }

    public delegate void ShowProgressIndicatorHandler(bool bShow);
    public delegate void ShowSuccessUploadHandler();
    public delegate void InitializeControllerArgumentHandler();
}
