using System;

namespace BestHTTP.Authentication
{
    public sealed class Credentials
    {
        public AuthenticationTypes Type { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }

        public Credentials(string userName, string password)
#if !BESTHTTP_DISABLE_DIGEST_AUTHENTICATION
            : this(AuthenticationTypes.Unknown, userName, password)
#else
            : this(AuthenticationTypes.Basic, userName, password)
#endif
        { }

        public Credentials(AuthenticationTypes type, string userName, string password)
        {
            this.Type = type;
            this.UserName = userName;
            this.Password = password;
        }
    }
}
