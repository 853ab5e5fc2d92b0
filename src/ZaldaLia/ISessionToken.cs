/*
 * Lets code read a session token string from any type that carries one.
 */
namespace ZaldaLia
{
    public interface ISessionToken
    {
        string Token { get; }
    }
}
