/*
 * Holds the numeric server result codes that replies are compared against, such as OK = 200, and
 * the login-type values.
 */
namespace PolyClient
{
    public class Code
    {
        public const int OK = 200;
        public const int FAIL = 500;
        public const int ToUpdate = 501;
        public const int Kick = 502;
        public const int Maintain = 503;
        public const int MaxFail = 600;

        public enum LoginType : int
        {
            LT_Device = 1,
            LT_Facebook = 2,
        }
    }
}
