/*
 * A class with no members, bound by GameInstaller as one shared instance.
 */
namespace Acme.Localization.Controllers
{
    public class LocalizationManager
    {
    }
}
