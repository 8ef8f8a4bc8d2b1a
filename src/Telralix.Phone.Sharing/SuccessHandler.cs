/*
 * Defines a parameterless success callback, so handlers receive no result data.
 */
namespace Telralix.Phone.Sharing
{
    public delegate void SuccessHandler();
}
