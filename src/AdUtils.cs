/// <summary>
/// Maps an ad type to its placement id in the ADManager singleton's slot set; splash, or any type
/// without a case, gives an empty string.
/// </summary>
public class AdUtils
{
    public static string GetAdSlotId(EnumClass.AdType adType)
    {
        AdSlot adSlot = ADManager.GetInstance().adSlot;
        switch (adType)
        {
            case EnumClass.AdType.reward:
                return adSlot.reward_slot_id;
            case EnumClass.AdType.instl:
                return adSlot.inter_slot_id;
            case EnumClass.AdType.flow:
                return adSlot.flow_slot_id;
            case EnumClass.AdType.fullvideo:
                return adSlot.full_slot_id;
        }
        return "";
    }
}
