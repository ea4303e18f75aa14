/// <summary>
/// The TopOn placement ids of each ad type.
/// </summary>
public class AdSlot
{
    public string reward_slot_id = "YOUR_TOPON_REWARD_SLOT_ID";
    public string inter_slot_id = "YOUR_TOPON_INTER_SLOT_ID";
    public string flow_slot_id = "YOUR_TOPON_FLOW_SLOT_ID";
    public string full_slot_id = "YOUR_TOPON_FULL_SLOT_ID";
}

/// <summary>
/// The ad slots, the transaction id of the last rewarded request and the network placement of the
/// last shown rewarded ad.
/// </summary>
public class ADManager
{
    static ADManager instance;
    public AdSlot adSlot = new AdSlot();
    public string trans_uuid;
    public string slot_id;

    public static ADManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ADManager();
        }
        return instance;
    }

    public void SetTransUUID(string uuid)
    {
        trans_uuid = uuid;
    }

    public void SetSlotId(string slotId)
    {
        slot_id = slotId;
    }
}
