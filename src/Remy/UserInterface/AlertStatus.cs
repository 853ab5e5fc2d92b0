/*
 * Alert result carried in UserInterfaceCommunicationData: neutral by default, or ok.
 */
namespace Remy.UserInterface
{
    public enum AlertStatus
    {
        eNuetral = 0,
        eOk
    }
}
