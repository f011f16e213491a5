/*
 * Profile page contract that exposes only its localized title.
 */
namespace BrewerUI.ProfileEditor
{

    internal interface IProfilePage
    {
        string LocalizedTitle { get; }
    }
}
