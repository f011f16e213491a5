namespace SydeRel.FormFields
{
    /// <summary>
    /// What a FormFieldElement wraps: an ActiveX control or a shape tagged as a signature field.
    /// </summary>
    public enum FormFieldElementType
    {
        ActiveX,
        Signature
    }
}
