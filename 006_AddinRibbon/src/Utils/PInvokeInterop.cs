using AddinRibbon;
using AddinRibbon.Utils;
using App.Strings;

namespace AddinRibbon.Utils
{
    /// <summary>
    /// Da acceso a las propiedades de los Plugins, y permite conectar con objetos Javascript desde .NET
    /// </summary>
    public static class PInvokeInterop
    {
        /// <summary>
        /// Establece un valor en una propiedad del objeto
        /// </summary>
        /// <param name="Source">El objeto al que se aplicarà la propiedad</param>
        /// <param name="Property">La propiedad que se modificarà</param>
        /// <param name="Value">El valor que se le estableceră</param>
        public static void SetProperty(object Source, string Property, object Value)
        {
            object[] parameters = new object[] { Value };
            // Late binding through reflection, so a misspelled property name only fails at run
            // time.
            object result = Source.GetType().InvokeMember(Property, System.Reflection.BindingFlags.SetProperty, null, Source, parameters);
        }

        /// <summary>
        /// Obtiene una propiedad determinada del objeto 'Source'
        /// </summary>
        /// <param name="Source">El objeto al que se accederà</param>
        /// <param name="Property">El nombre de la propiedad a acceder</param>
        /// <returns>El valor de la propiedad dada por el accesor</returns>
        public static object GetProperty(object Source, string Property)
        {
            object result = Source.GetType().InvokeMember(Property, System.Reflection.BindingFlags.GetProperty, null, Source, null);
            return result;
        }

        /// <summary>
        /// Invoca un método en el objeto 'Source'
        /// </summary>
        /// <param name="Source">El objeto en el que se llamará el método</param>
        /// <param name="Method">El nombre del método que se quiere ejecutar</param>
        /// <param name="Parameters">El arreglo de parámetros que el méto hará</param>
        /// <returns>El valor que el método retorna</returns>
        public static object Invoke(object Source, string Method, object[] Parameters = null)
        {
            object result = Source.GetType().InvokeMember(Method, System.Reflection.BindingFlags.InvokeMethod, null, Source, Parameters);
            return result;
        }

        public static void SetDecorative(object Source, bool Value)
        {
            // The flag is stored as an integer, -1 for true and 0 for false.
            SetProperty(Source, StringTable.Text223(), Value ? -1 : 0);
        }

        public static bool GetDecorative(object Source)
        {
            // Only -1 counts as true; any other integer reads as false. The cast throws if the
            // property is not boxed as an int.
            return (int)GetProperty(Source, StringTable.Text223()) == -1;
        }

        public static void SetAlternativeText(object Source, string Value)
        {
            SetProperty(Source, StringTable.Text224(), Value);
        }

        public static string GetAlternativeText(object Source)
        {
            // The cast returns null for a null value and throws if the value is not a string.
            return (string)GetProperty(Source, StringTable.Text224());
        }

        public static void Select(object Source)
        {
            // Seleccionar la imagen
            Invoke(Source, "Select");
        }
    }
}
