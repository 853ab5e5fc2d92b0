/*
 * Seven appliance parameter indices, numbered 0 to 6, from eApplianceId to eApplianceAllObjects.
 */
namespace Remy
{
    public enum ApplianceParam
    {
        eApplianceId = 0,
        eApplianceBaseId,
        eApplianceCenterId,
        eApplianceTopId,
        eApplianceLeftItems,
        eApplianceRightItems,
        eApplianceAllObjects
    }
}
