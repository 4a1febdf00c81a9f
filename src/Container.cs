/*
 * Sets up one dish container. Initialize stores the config, level and slot index, places a
 * container prefab under the matching output slot of the config's equipment, and then looks up the
 * level config. CreateComp reads the slotId field, so Initialize must set it before the call.
 */
using UnityEngine;

public class Container
{
    private ContainerComp comp;
    private ContainerConfig config;
    private int slotId;
    private int level;
    private ObjectLevelConfig levelConfig;
    
    public void Initialize(ContainerConfig config, int level, int index)
    {
        this.config = config;
        this.level = level;
        this.slotId = index;

        CreateComp(this.slotId);

        // This runs even when no slot or prefab was found, so LevelConfig is set while no scene
        // object exists.
        levelConfig = App.Game.GDHolder.GetObjectLevelConfig(this.config.id, level);
    }

    private void CreateComp(int slotID)
    {
        Transform tf = LevelInfo.FindEquipmentOutputSlot(config.equipId, 1, this.slotId);//container always binds to buffer 1
        if (tf == null)
        {
            Logger.LogError("container cannot find slot " + slotID);
            return;
        }

        SceneSlot slot = tf.GetComponent<SceneSlot>();

        Object obj = Resources.Load(@"Prefab/Misc/Container_prefab");
        GameObject cObj = obj as GameObject;
        if (cObj != null)
        {
            GameObject go = UnityEngine.Object.Instantiate<GameObject>(cObj);
            go.name = "Dish Container " + slotID;
            go.transform.parent = slot.transform;
            go.transform.localPosition = Vector3.zero;

            comp = go.GetComponent<ContainerComp>();
            comp.MySlot = slot;
        }
    }

    public ObjectLevelConfig LevelConfig
    {
        get
        {
            return levelConfig;
        }
    }
}
