namespace AddinRibbon.Utils
{
    /// <summary>Wraps a value so that it can be shared by reference</summary>
    /// <typeparam name="T">Type of the wrapped value</typeparam>
    public class PrimitiveWrapper<T>
    {
        /// <summary>Contains the wrapped value</summary>
        private T _Value;

        /// <summary>Gets or sets the wrapped value</summary>
        public T Value { get => this._Value; set => this._Value = value; }
    }

}
