/*
 * The language models that a summary can be asked of: the engine gets the model's name, the
 * service's address (empty for the engine's own service) and, where the service wants one, a
 * security token.
 */
namespace BrewerUI.Summarize
{
    public class LLM
    {
        public static Model Default { get; } = new Model("Default", "default", null);

        public LLM(string Name, string Url, object Security)
        {
            this.Name = Name;
            this.Url = Url;
            this.Security = Security;
        }

        public string Name { get; }

        public string Url { get; }

        /// <summary>
        /// An LLMSecurityToken, or null when the service is open.
        /// </summary>
        public object Security { get; }
    }

    /// <summary>
    /// A model as the summary window lists it, under a name to show.
    /// </summary>
    public class Model : LLM
    {
        public Model(string DisplayName, string Name, object Security) : base(Name, "", Security)
        {
            this.DisplayName = DisplayName;
        }

        public string DisplayName { get; }
    }

    /// <summary>
    /// The token that a model's service is called with, and the authorization header that carries it.
    /// </summary>
    public class LLMSecurityToken
    {
        private readonly string Token;

        public LLMSecurityToken(string Token)
        {
            this.Token = Token;
        }

        public string GetToken() => Token;

        public string GetAuthHeader() => "Bearer " + Token;
    }
}
