/*
 * Holds connection details for one timestamp server entry, and ToString returns the URI so list
 * displays show it.
 */
namespace BrewerUI.EditorPages
{
    public class TimeStampServer
    {
        public string URI { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public string ID { get; set; }

        public bool IsSpecial { get; set; }

        public override string ToString()
        {
            return URI;
        }
    }
}
