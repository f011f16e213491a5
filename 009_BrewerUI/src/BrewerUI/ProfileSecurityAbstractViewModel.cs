/*
 * Contract that lets ProfileSecurity bind to either a profile-backed or a file-encryption view
 * model. Each derived class decides where every flag and password is stored and whether changes
 * raise notifications.
 */
namespace BrewerUI
{
    public abstract class ProfileSecurityAbstractViewModel : ViewModelBase
    {
        public abstract bool AskForPassword { get; set; }

        public abstract bool UseEncryption { get; set; }

        public abstract string UserPassword { get; set; }

        public abstract string OwnerPassword { get; set; }
        

        public abstract bool Printing { get; set; }

        public abstract bool ChangeDocument { get; set; }

        public abstract bool Comment { get; set; }

        public abstract bool CopyContents { get; set; }

    
        public abstract bool ReadAloud { get; set; }

      
        public abstract bool FillInForms { get; set; }


        public abstract bool EditOperations { get; set; }

    }
}
