/*
 * Server response outcomes numbered from 1: success, failure, or failed to connect.
 */
namespace Remy
{
    public enum eResponseStatus
    {
        Success = 1,
        Failure = 2,
        FailedToConnect = 3
    }
}
