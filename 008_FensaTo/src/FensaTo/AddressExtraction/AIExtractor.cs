namespace FensaTo.AddressExtraction
{
    public class AIExtractor : IAddressExtractor
    {
        public LetterMetadata GetLetterAddresses(string HOCR)
        {
            LetterMetadata Ret = AIUtils.QueryAddressRecognitionWebservice(HOCR);
            Ret.AutoResolveRelocatedStatus();
            return Ret;
        }
    }
}
