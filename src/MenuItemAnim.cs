using UnityEngine;

/// <summary>
/// The timing that the entry and exit animations of a menu item share: once played, the item
/// waits _InitialStartDelay, then glides to _EndPos in _AnimTime seconds and reports the end.
/// </summary>
public abstract class MenuItemAnim : MonoBehaviour
{
	#region public Fields

	public Vector3 _EndPos;
	public float _InitialStartDelay;
	public float _AnimTime = 0.3f;

	#endregion //public Fields

	#region private Fields

	private Vector3 mv3StartPos;
	private float mfElapsed;
	private bool mbPlaying;
	private System.Action mOnEnded;

	#endregion //private Fields

	/// <summary>
	/// Plays the animations and calls pOnAllEnded when the last has ended, at once if there are none.
	/// </summary>
	public static void PlayAll(MenuItemAnim[] pAnims, System.Action pOnAllEnded)
	{
		int iRunning = pAnims.Length;
		if (iRunning == 0)
		{
			pOnAllEnded();
		}
		foreach (MenuItemAnim anim in pAnims)
		{
			anim.Play(() =>
			{
				iRunning--;
				if (iRunning == 0)
				{
					pOnAllEnded();
				}
			});
		}
	}

	public void Play(System.Action pOnEnded)
	{
		mOnEnded = pOnEnded;
		mv3StartPos = transform.position;
		mfElapsed = -_InitialStartDelay;
		mbPlaying = true;
	}

	void Update()
	{
		if (mbPlaying)
		{
			mfElapsed += Time.deltaTime;
			if (mfElapsed >= 0f)
			{
				float fProgress = Mathf.Clamp01(mfElapsed / _AnimTime);
				transform.position = Vector3.Lerp(mv3StartPos, _EndPos, fProgress);
				Animate(fProgress);
				if (fProgress == 1f)
				{
					mbPlaying = false;
					mOnEnded();
				}
			}
		}
	}

	/// <summary>
	/// What the animation does beside the move, at a progress from 0 to 1.
	/// </summary>
	protected virtual void Animate(float pfProgress)
	{
	}
}
