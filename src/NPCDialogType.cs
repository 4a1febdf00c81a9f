/// <summary>
/// Scenario line kinds (ScenarioLineConfig.DialogType) that an NPC dialog treats specially.
/// </summary>
public enum NPCDialogType
{
    /// <summary>The line is a format string whose {0} takes the dialog's param1.</summary>
    PARAMTER = 2,
}
