using UnityEngine;

public class IngredientItem : MonoBehaviour {

    public UILabel lb_name;
    /// <summary>
    /// Both overloads show only the config name.
    /// </summary>
    public void Initialize(IngredientConfig cfg)
    {
        lb_name.text = cfg.name;
    }
    public void Initialize(EquipmentConfig cfg)
    {
        lb_name.text = cfg.name;
    }
}
