/*
 * Builds one share service for each supported network when constructed and returns that same
 * instance on every later lookup, so callers share services instead of getting new ones. Only
 * Email, Facebook and Twitter are registered, each given the storage, settings or authorization
 * session it needs.
 */
using System;
using System.Collections.Generic;
using Telralix.Phone.Sharing.Email;
using Telralix.Phone.Sharing.Facebook;
using Telralix.Phone.Sharing.Twitter;
using Telralix.Phone.Sharing.Twitpic;

namespace Telralix.Phone.Sharing
{
    public class ShareServiceFactory : IShareServiceFactory
    {
        /// <summary>
        /// Filled once in the constructor and never changed afterwards, so lookups only read it.
        /// </summary>
        private readonly IDictionary<SocialNetworkType, IShareService> _senders = new Dictionary<SocialNetworkType, IShareService>();


        public ShareServiceFactory(IFileStorageManager fileStorageManager, ISettingsService settingsService, FacebookAuthorizationSession facebookAuthorizationSession, TwitterAuthorizationSession twitterAuthorizationSession)
        {
            _senders[SocialNetworkType.Email] = new EmailShareService(fileStorageManager, null);
            _senders[SocialNetworkType.Facebook] = new FacebookShareService(settingsService,fileStorageManager, facebookAuthorizationSession);
            _senders[SocialNetworkType.Twitter] = new TwitterShareService(settingsService,twitterAuthorizationSession);
        }

        public IShareService GetShareService(SocialNetworkType type)
        {
            if (_senders.ContainsKey(type))
            {
                return _senders[type];
            }
            // Any type without an entry, meaning any value other than the three registered above,
            // ends here instead of returning null.
            throw new NotSupportedException();
        }
    }
}
