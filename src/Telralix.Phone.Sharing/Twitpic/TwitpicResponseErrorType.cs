/*
 * Kinds of error a Twitpic response can report, from None to Unexpected.
 */
namespace Telralix.Phone.Sharing.Twitpic
{
    public enum TwitpicResponseErrorType
    {
        None,
        InvalidTwitterUserNameOrPassword,
        ImageNotFound,
        InvalidImageType,
        ImageTooLarge,
        Unexpected
    }
}
