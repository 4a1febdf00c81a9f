/// <summary>
/// Turns AnimType requests into Animator parameters. The five moods set the integer "mood_status"
/// to 1 through 5, Walk and Stop set the bool "walk", and Sit flips the bool "sit", so a second Sit
/// stands the character up again. `Awake` fetches the Animator, and `Start` applies the Satisfied
/// mood.
/// </summary>
public class CharacterAnimation : UnityEngine.MonoBehaviour
{
	public enum AnimType
	{
		AnimType_Mood_Satisfied,//满意
		AnimType_Mood_Normal,//中性
		AnimType_Mood_Bored,//无聊
		AnimType_Mood_Angry,//生气
		AnimType_Mood_Sad,//伤心
		AnimType_Walk,//走动
		AnimType_Stop,//站立
		AnimType_Sit,//坐下
	}

	UnityEngine.Animator anim;

	private bool bHide = false;

	/// <summary>
	/// The parameter hashes are computed once per instance, which avoids a string lookup on each
	/// call.
	/// </summary>
	private int moodHash = UnityEngine.Animator.StringToHash("mood_status");
	private int moveHash = UnityEngine.Animator.StringToHash("walk");
	private int sitHash = UnityEngine.Animator.StringToHash("sit");

	void Awake()
	{
		anim = gameObject.GetComponent<UnityEngine.Animator>();
	}

	void Start()
	{		
		PlayAnimation(AnimType.AnimType_Mood_Satisfied);
	}

	public void PlayAnimation(AnimType aType)
	{
		switch (aType)
		{
		case AnimType.AnimType_Mood_Satisfied:
			anim.SetInteger(moodHash, 1);
			break;
		case AnimType.AnimType_Mood_Normal:
			anim.SetInteger(moodHash, 2);
			break;
		case AnimType.AnimType_Mood_Bored:
			anim.SetInteger(moodHash, 3);
			break;
		case AnimType.AnimType_Mood_Angry:
			anim.SetInteger(moodHash, 4);
			break;
		case AnimType.AnimType_Mood_Sad:
			anim.SetInteger(moodHash, 5);
			break;
		case AnimType.AnimType_Walk:
			anim.SetBool(moveHash, true);
			break;
		case AnimType.AnimType_Stop:
			anim.SetBool(moveHash, false);
			break;
		case AnimType.AnimType_Sit:
			// The current value is read back so that each Sit call toggles the state.
			bool tmpSitState = anim.GetBool(sitHash);
			anim.SetBool(sitHash,!tmpSitState);
			break;
		}
	}

}
