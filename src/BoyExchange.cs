using UnityEngine;

/// <summary>
/// The hero panel in battle (Boy_pnl): plays his motions on its Animator.
/// </summary>
public class BoyExchange : MonoBehaviour
{
	public Animator _boyAnimator;
	// Set by FeverManager when the fever gauge is full; he keeps the fever motion until endFerverMotion.
	public bool isFerverMotion = false;
	private bool mFerverPlaying = false;

	void Update()
	{
		if (isFerverMotion && !mFerverPlaying) {
			mFerverPlaying = true;
			playMotion("Ferver");
		}
	}

	public void endFerverMotion()
	{
		isFerverMotion = false;
		mFerverPlaying = false;
		playMotion("Standing");
	}

	public void startMotionBarrier()
	{
		playMotion("Barrier");
	}

	public void startMotionFlying()
	{
		playMotion("Flying");
	}

	public void startMotionLanding()
	{
		playMotion("Landing");
	}

	public void startMotionStanding()
	{
		playMotion("Standing");
	}

	private void playMotion(string pMotion)
	{
		if (_boyAnimator != null) {
			_boyAnimator.Play(pMotion);
		}
	}
}
