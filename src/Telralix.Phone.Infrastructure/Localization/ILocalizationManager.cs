/*
 * Lets the culture used by localized resources be switched at run time.
 */
namespace Telralix.Phone.Infrastructure.Localization
{
    using System.Globalization;

    public interface ILocalizationManager
    {
        void ResetCulture(CultureInfo cultureInfo);
    }
}
