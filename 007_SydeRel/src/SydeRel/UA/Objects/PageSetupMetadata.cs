/*
 * An immutable value holding top and bottom values and a page width and height as floats, all set
 * once through the constructor.
 */
namespace SydeRel.UA.Objects
{
    public struct PageSetupMetadata
    {
        public readonly float Top;
        public readonly float Bottom;
        public readonly float PageWidth;
        public readonly float PageHeight;

        public PageSetupMetadata(float Top, float Bottom, float PageWidth, float PageHeight)
        {
            this.Top = Top;
            this.Bottom = Bottom;
            this.PageWidth = PageWidth;
            this.PageHeight = PageHeight;
        }
    }
}
