/*
 * Hybrid output modes; Hybrid_ask uses 100, apart from the values 0 and 1.
 */
namespace BrewerUI.EditorPages
{
    internal enum HybridOutput
    {
        Hybrid_disabled = 0,
        Hybrid_enabled = 1,
        Hybrid_ask = 100
    }
}
