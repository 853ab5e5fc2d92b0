/*
 * Defaults copied into the clan settings asset. A message expiry of 86400 seconds is one day.
 */
namespace ZaldaLia.ClanSystem.Constants
{
    public static class ClanConstants
    {
        public const string kServerBaseAddress = "https://game-server.example/clans/api/common.php";
        public const int kSearchCount = 20;
        public const int kTimeOutSeconds = 30;
        public const int kMessageExpirySeconds = 86400;
    }
}
