// Stand-in for the Facebook sign-in service: not enabled unless set.
namespace Valbezo
{
    public class FacebookSystem
    {
        private static FacebookSystem _instance = null;
        public static FacebookSystem Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FacebookSystem();
                }
                return _instance;
            }
        }

        public bool IsEnabled { get; set; }
    }
}
