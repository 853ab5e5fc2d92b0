/*
 * Chef ids. eNone is zero and the 27 named chefs carry explicit values 201 to 227, so no value
 * from 1 to 200 names a chef.
 */
namespace Remy
{
    public enum ChefType
    {
        eNone = 0,
        /// <summary>
        /// Each value is set by hand, so reordering the members keeps every id unchanged.
        /// </summary>
        eLeo = 201,
        eBob = 202,
        eLily = 203,
        ePops = 204,
        eKhufu = 205,
        eAmy = 206,
        eCowBoy = 207,
        eTapDancer = 208,
        eGrandMa = 209,
        ePirate = 210,
        eBallet = 211,
        eViking = 212,
        eJake = 213,
        ePainter = 214,
        eClown = 215,
        eHula = 216,
        eKung_fu_master = 217,
        eMagician = 218,
        eNinja = 219,
        eRockstar = 220,
        eSumowrestler = 221,
        eWitch = 222,
        eMonk = 223,
        eFootballer = 224,
        eThaikon = 225,
        eZombie = 226,
        eElf = 227
    }
}
