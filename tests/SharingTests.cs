/*
 * Checks the response type's constructors. A user id, image id and media URL, or just the last
 * two, give a success whose mini and thumbnail URLs are built from the image id. An error code
 * with a message, or a message alone, gives a failure.
 */
using Telralix.Phone.Sharing.Twitpic;
using Xunit;

namespace Tests
{
    public class SharingTests
    {
        [Fact]
        public void SuccessfulResponsesCarryTheImageUrls()
        {
            var response = new TwitpicResponse(17, "abc", "http://twitpic.com/abc");

            Assert.True(response.IsSuccess);
            Assert.Equal(TwitpicResponseErrorType.None, response.ErrorCode);
            Assert.Equal(17, response.UserId);
            Assert.Equal("http://twitpic.com/abc", response.MediaUrl);
            Assert.Equal("http://twitpic.com/show/mini/abc", response.MiniImage);
            Assert.Equal("http://twitpic.com/show/thumb/abc", response.ThumbImage);
            // Without a user id, a success reports 0.
            Assert.Equal(0, new TwitpicResponse("xyz", "http://twitpic.com/xyz").UserId);
        }

        [Fact]
        public void ErrorCodesMapToTheirErrorTypes()
        {
            Assert.Equal(TwitpicResponseErrorType.InvalidTwitterUserNameOrPassword, new TwitpicResponse(1001, "m").ErrorCode);
            Assert.Equal(TwitpicResponseErrorType.ImageNotFound, new TwitpicResponse(1002, "m").ErrorCode);
            Assert.Equal(TwitpicResponseErrorType.InvalidImageType, new TwitpicResponse(1003, "m").ErrorCode);
            Assert.Equal(TwitpicResponseErrorType.ImageTooLarge, new TwitpicResponse(1004, "m").ErrorCode);
            // Codes 1001 to 1004 each map to a named type; 1005 falls outside them and maps to
            // Unexpected.
            Assert.Equal(TwitpicResponseErrorType.Unexpected, new TwitpicResponse(1005, "m").ErrorCode);

            var error = new TwitpicResponse(1002, "not found");
            Assert.False(error.IsSuccess);
            Assert.Equal("not found", error.ErrorMessage);
            // Failures report a user id of -1, unlike the 0 of a success built without one.
            Assert.Equal(-1, error.UserId);

            var unexpected = new TwitpicResponse("socket closed");
            Assert.False(unexpected.IsSuccess);
            Assert.Equal(TwitpicResponseErrorType.Unexpected, unexpected.ErrorCode);
        }
    }
}
