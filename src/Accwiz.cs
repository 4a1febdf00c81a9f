using UnityEngine;

/// <summary>
/// One step of a guided tour: points AccwizFrame at an object on screen and shows a hint text.
/// </summary>
public class Accwiz
{
    private string gameObjectPath;
    private string textKey;

    /// <summary>
    /// gameObjectPath is a GameObject.Find path; textKey a key of App.StringResCtrl.
    /// </summary>
    public void SetParams(string gameObjectPath, string textKey)
    {
        this.gameObjectPath = gameObjectPath;
        this.textKey = textKey;
    }

    /// <summary>
    /// Shows the step; a target that is not on screen is logged and the step shows nothing.
    /// </summary>
    public void Enter()
    {
        GameObject target = GameObject.Find(gameObjectPath);
        if (target == null)
        {
            Logger.LogError("Accwiz target not found: " + gameObjectPath);
            return;
        }
        AccwizFrame.Instance.ShowUI(target.transform, App.StringResCtrl.GetMutiText(textKey));
    }

    /// <summary>
    /// The next step moves the same frame on; AccwizMgr.EndAccwiz closes it.
    /// </summary>
    public void Exit()
    {
    }
}
