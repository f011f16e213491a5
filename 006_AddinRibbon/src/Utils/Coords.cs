namespace AddinRibbon.Utils
{
   /// <summary>
   /// Struct to contain components of a cell reference in Excel
   /// </summary>
   public struct Coords
   {
      /// <summary>
      /// The x of the reference.
      /// </summary>
      public uint row;
      /// <summary>
      /// The y of the reference.
      /// </summary>
      public uint column;
   }
}
