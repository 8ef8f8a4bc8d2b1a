/*
 * Finds the localization manager stored in the application's resource dictionary, or gives null
 * when there is no application or no matching resource.
 */
namespace Telralix.Phone.Infrastructure.Localization
{
    using System.Windows;

    internal static class Extensions
    {
        public static T GetCurrentLocalizationManager<T>(this Application application) where T : class, ILocalizationManager
        {
            // The all-lowercase key is checked before the camel-case one. The "as" cast gives null
            // when the stored resource is not a T.
            return application == null
                ? null
                : application.Resources.Contains("localizationmanager") 
                        ? application.Resources["localizationmanager"] as T 
                        : application.Resources.Contains("localizationManager") 
                            ? application.Resources["localizationManager"] as T 
                            : null;
        }
    }
}
