using UnityEngine;
using System.Collections;

/// <summary>
/// Types content into the UILabel one character at a time, pausing longer after punctuation, then
/// calls finishCallback once a further DelayForEndCallback seconds have passed.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class TyperEffect : MonoBehaviour {

    private string content;
    private UILabel effectLabel;
    public float CharDelay = 0.03f;
    public float TotalDraftTime { get; private set; }
    private float DelayForEndCallback = 1f;
    private System.Action _finishiCallback;
    public System.Action finishCallback { 
        get 
        {
            return _finishiCallback;
        }
        set 
        { 
            _finishiCallback = value; 
        } 
    }

    private float nextChar;
    private int textOffset;

    //bool to determine when we are ready to send our finish callback
    bool bDelay;
    bool bTextJustFinished;

    //in some cases the effect label gets destroyed before the delayed callback of text finishing plays
    //such as killing the parent slide during transition, this ensures that we have an effect label which won't crash the process
    private void EnsureLabel()
    {
        if (effectLabel == null)
        {
            effectLabel = GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Not a pure query: the first call after the text is complete starts the end delay, and it
    /// returns true only once that delay has elapsed.
    /// </summary>
    public bool IsDone() {
        if (!bTextJustFinished)
        {
            bTextJustFinished = true;
            // Stopping all coroutines first means only one end-delay timer can ever be running.
            ForceStopCoroutine();
            bDelay = false;
            StartCoroutine(WaitTime(DelayForEndCallback));
        }
        
        return effectLabel.text == content && bDelay;
    }

    public void ForceStopCoroutine()
    {
        StopAllCoroutines();
    }

    public bool JumpToEnd()
    {
        if ((null != effectLabel) && (textOffset != content.Length))
        {
            Logger.LogYellow("jump to end " + content);

            effectLabel.text = content;
            textOffset = content.Length;
            return true;
        }
        return false;
    }

	public void Reset() {
        EnsureLabel();
		effectLabel.text = string.Empty;
		textOffset = 0;
		nextChar = 0.0f;
        string blankText = string.Empty;
		effectLabel.text = blankText;
		content = blankText;
        TotalDraftTime = 0f;
        bTextJustFinished = false;
	}
	
	public void ShowText(string content, System.Action finishCallback = null){
		Reset();
		this.content = content;
        // Counts only the base per-character delay, e.g. 20 characters at 0.03 gives 0.6 seconds;
        // punctuation pauses and the end delay are not included.
        TotalDraftTime = content.Length * CharDelay;
        this.finishCallback = finishCallback;
	}
	
	void Update() {
        if (content == null) {
            return;
        }
		float currentCharDelay = CharDelay;
        int newTextOffset = 0;
		if (textOffset < content.Length) {
			// RealTime.time ignores timeScale, but the WaitForSeconds used for the end delay does
			// not.
			if (nextChar <= RealTime.time) {
                char charInContent = content[textOffset];
				// Punctuation holds the next character four times as long, e.g. 0.03 becomes 0.12
				// seconds.
				if(",.\n!?。，！？…".Contains(charInContent.ToString()))
				{
					currentCharDelay *= 4f;
				}
                // '0' stands for "no character here", so a real '0' digit in that position is
                // treated the same way.
                char charOnTextOffSet1 = '0';
                char charOnTextOffSet2 = '0';
				bool knownMarkup=true;
                if (textOffset + 1 < content.Length)
                {
                    charOnTextOffSet1 = content[textOffset + 1];
                }
                if (textOffset + 2 < content.Length)
                {
                    charOnTextOffSet2 = content[textOffset + 2];
                }
                // When the next character opens a '[' tag that is not followed by '-', the offset
                // jumps ahead. The jump is the length of the text between this '[' and the next '['
                // in the content, plus 4. With no later '[' nothing is skipped.
                if (charOnTextOffSet1!='0' && "[".Contains(charOnTextOffSet1.ToString()) && charOnTextOffSet2 != '0' && !"-".Contains(charOnTextOffSet2.ToString()))
                {
                    knownMarkup = false;
                    string[] splits = content.Substring(textOffset + 1).Split('[');
                    if (splits != null && splits.Length > 2)
                    {
                        newTextOffset = splits[1].Length + 4;
                    }
                }

                if (!knownMarkup)
                {
                    textOffset += newTextOffset;
                }     

            	nextChar = RealTime.time + currentCharDelay;
                // A jump can reach or pass the end of the text, so the full content is shown
                // instead of a substring.
                if (textOffset < content.Length)
                {
                    effectLabel.text = content.Substring(0, ++textOffset);
                }
                else
                {
                    effectLabel.text = content;
                }
			}
        }
        else if (IsDone())
        {
            if (null != finishCallback)
            {
                finishCallback();
                // IsDone does not restart the timer until Reset clears bTextJustFinished, so the
                // callback fires once per ShowText.
                bDelay = false;
            }
        }
	}

    IEnumerator WaitTime(float time)
    {
        Logger.LogYellow("text finished at " + Time.realtimeSinceStartup);
        yield return new WaitForSeconds(time);
        Logger.LogYellow("delay done at " + Time.realtimeSinceStartup);
        bDelay = true;
    }
}
