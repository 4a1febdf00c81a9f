/*
 * Plays a toast's slide and fade tweens each time its object is enabled, and hides the object when
 * the fade finishes. ShowMessage sets the text and restarts a toast that is already visible by
 * hiding it and reactivating it 0.1 seconds later.
 */
using UnityEngine;

public class ToastView : MonoBehaviour
{

    public UILabel MessageLabel;

    public TweenPosition TP;
    public TweenAlpha TA;

    public UISprite bg;

    private void OnDisable()
    {
        // Removes the fade callback so that re-enabling the toast does not register OnToastFadeOut
        // a second time.
        TA.onFinished.Clear();
    }

    private void OnEnable()
    {

        Transform cam = transform.Find("Camera");
        if (cam != null)
        {
            TP = cam.gameObject.GetComponent<TweenPosition>();
        }

        TA.AddOnFinished(OnToastFadeOut);
        TP.ResetToBeginning();
        TA.ResetToBeginning();

        TP.PlayForward();
        TA.PlayForward();
    }

    public void ShowMessage(string message)
    {
        MessageLabel.text = message;
        if (gameObject.activeInHierarchy == false)
        {
            SetSelfActive();
        }
        else
        {
            OnToastFadeOut();
            this.Invoke("SetSelfActive", 0.1f);
        }
    }

    private void SetSelfActive()
    {
        gameObject.SetActive(true);
    }

    public void OnToastFadeOut()
    {
        gameObject.SetActive(false);
    }
}
