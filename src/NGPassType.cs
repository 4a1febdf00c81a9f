/// <summary>
/// How a newbie-guide step is passed (NewbieGuideBlock.PassType; the passType column of
/// Json/guideDetailConf). 0 is not a pass type: CheckNewbieGuide takes it as "no type".
/// </summary>
public enum NGPassType
{
    // Story-only step with no target: every touch advances the dialogue, other input is blocked,
    // and the step passes when its lines run out.
    ExclusiveClick = 1,
    // Clicking the step's target passes it.
    Click = 2,
    // Dragging the target onto the step's drag target passes it.
    Drag = 3,
    // Dialogue with a highlighted target.
    Talking = 4,
    // Passes on any report of this type, whatever the object.
    View = 5,
    // Wait step with no target or story, passed by game code; a battle keeps running under it.
    JustExec = 10,
}
