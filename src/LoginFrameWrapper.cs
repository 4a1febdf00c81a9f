using UnityEngine;

public class LoginFrameWrapper : GUIFrameWrapper
{
    public SaveSlotItem saveSlot1;
    public SaveSlotItem saveSlot2;
    public SaveSlotItem saveSlot3;

    /// <summary>
    /// The slot ids 1 to 3 are set here (the prefab's editor values), then each slot shows its label.
    /// </summary>
    void Start()
    {
        saveSlot1.slotID = 1;
        saveSlot2.slotID = 2;
        saveSlot3.slotID = 3;
        RefreshSlots();
    }

    void RefreshSlots()
    {
        saveSlot1.Refresh();
        saveSlot2.Refresh();
        saveSlot3.Refresh();
    }
}
