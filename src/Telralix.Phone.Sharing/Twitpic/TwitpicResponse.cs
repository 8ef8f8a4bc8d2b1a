/*
 * Holds the outcome of a Twitpic upload in read-only fields. The two success constructors store
 * the media id and URL and derive the mini and thumbnail links from the id. The failure
 * constructors instead keep a message and set an error type, so IsSuccess tells which group of
 * fields carries meaning.
 */
#pragma warning disable 1591

namespace Telralix.Phone.Sharing.Twitpic
{
    public class TwitpicResponse
    {
        /// <summary>
        /// Holds the given id on success with a user, 0 when none is passed, -1 after a coded
        /// failure, and the default 0 after a message-only failure.
        /// </summary>
        public readonly int UserId;

        public readonly string MediaId;

        public readonly string MediaUrl;

        public readonly string MiniImage;

        public readonly string ThumbImage;

        public readonly bool IsSuccess;
        public readonly TwitpicResponseErrorType ErrorCode;
        public readonly string ErrorMessage;


        #region Constructors

        public TwitpicResponse ( int userid, string mediaid, string mediaurl )
        {
            UserId = userid;
            MediaId = mediaid;
            MediaUrl = mediaurl;
            // Image links are the fixed Twitpic paths with the media id appended, so media id abc
            // gives links ending in /mini/abc and /thumb/abc.
            MiniImage = @"http://twitpic.com/show/mini/" + mediaid;
            ThumbImage = @"http://twitpic.com/show/thumb/" + mediaid;
            IsSuccess = true;
            ErrorCode = TwitpicResponseErrorType.None;
            ErrorMessage = "";
        }

        public TwitpicResponse ( string mediaid, string mediaurl )
        {
            UserId = 0;
            MediaId = mediaid;
            MediaUrl = mediaurl;
            MiniImage = @"http://twitpic.com/show/mini/" + mediaid;
            ThumbImage = @"http://twitpic.com/show/thumb/" + mediaid;
            IsSuccess = true;
            ErrorCode = TwitpicResponseErrorType.None;
            ErrorMessage = "";
        }

        public TwitpicResponse (int errorcode, string message)
        {
            UserId = -1;
            MediaId = "";
            MediaUrl = "";
            MiniImage = "";
            ThumbImage = "";

            IsSuccess = false;

            // Only codes 1001 to 1004 map to specific types; any other code, such as 500, becomes
            // Unexpected.
            switch (errorcode)
            {
                case 1001: ErrorCode = TwitpicResponseErrorType.InvalidTwitterUserNameOrPassword; break;
                case 1002: ErrorCode = TwitpicResponseErrorType.ImageNotFound; break;
                case 1003: ErrorCode = TwitpicResponseErrorType.InvalidImageType; break;
                case 1004: ErrorCode = TwitpicResponseErrorType.ImageTooLarge; break;
                default: ErrorCode = TwitpicResponseErrorType.Unexpected; break;
            }

            ErrorMessage = message;
        }

        /// <summary>
        /// Leaves the media strings null rather than empty and UserId at 0, unlike the
        /// coded-failure constructor.
        /// </summary>
        public TwitpicResponse(string message)
        {            
            IsSuccess = false;
            ErrorCode = TwitpicResponseErrorType.Unexpected;
            ErrorMessage = message;
        }

        #endregion

    }
}
