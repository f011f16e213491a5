namespace Alvavex.Wrappers
{
    /// <summary>
    /// The old name of <see cref="AlvavexPdfToolbox2"/>, which 009's older callers still use,
    /// together with its nested property names.
    /// </summary>
    public class PdfModule : AlvavexPdfToolbox2
    {
        public PdfModule(string filename, string licenseCompany = "", string licenseKey = "", string password = "", bool DoExecute = true)
            : base(filename, licenseCompany, licenseKey, password, DoExecute) { }

        /// <summary>
        /// The members of the toolbox property enum that the callers name through PdfModule.
        /// </summary>
        public static class AlvavexProperty
        {
            public const Wrappers.AlvavexProperty DrawShape = Wrappers.AlvavexProperty.DrawShape;
            public const Wrappers.AlvavexProperty JoinHistory = Wrappers.AlvavexProperty.JoinHistory;
            public const Wrappers.AlvavexProperty InsertEmptyPageAtJoinHistoryIfUneven = Wrappers.AlvavexProperty.InsertEmptyPageAtJoinHistoryIfUneven;
            public const Wrappers.AlvavexProperty InsertEmptyPageOmitLast = Wrappers.AlvavexProperty.InsertEmptyPageOmitLast;
        }
    }

    /// <summary>
    /// The old name of <see cref="AlvavexPdfToolbox2Job"/>, which 009's ThumbnailPreviewer still uses.
    /// </summary>
    public class PdfModuleJob : AlvavexPdfToolbox2Job { }
}
