/*
 * Runs a two-ring wheel: the top ring holds coin prizes and the bottom ring holds multipliers.
 * OnPageOpen builds the prize list, loads both rings and randomizes their rotation. SpinTop and
 * SpinBottom start SpinSequence only in the matching waiting state. SpinSequence reports Spinning
 * to the SpinnerPage, ticks while the ring turns, reads the landed slot, and plays effects and
 * audio. It then hands the ring's after-state and prize times multiplier to the page.
 */
using UnityEngine;
using System.Collections;

public class Spinner : MonoBehaviour
{
	public class Prize
	{
		public int CoinPrize;

		public Prize(int coin)
		{
			CoinPrize = coin;
		}
	}

	public enum State
	{
		Initial,
		AfterSpin,
		AfterBonusSpin,
		Spinning,
		WaitingForPrizeSpin,
		WaitingForMultiplierSpin
	};

	public enum SpinType
	{
		Prize,
		Multiplier,
	};

	public enum Dim
	{
		None,
		Bottom_Full,
		Bottom_Hole,
		Top_Full,
		Top_Hole,
		All_Full,
		All_Holes,
	}

	//BINDINGS
	public SpinnerRing m_topRing;
	public SpinnerRing m_bottomRing;

	public Animation m_arrow;
	// HIGHLIGHTS
	public SpinnerHighlighter[] m_highlighters;
	// Audio
	SpinnerAudio m_audio;

	SpinnerEffects m_fx;

	Prize[] m_prizes;
	int		m_prize;
	int 	m_multiplier;
	/// <summary>
	/// Bottom-ring multipliers; index 0 counts as a big win, like index 0 of the prize table.
	/// </summary>
	int[]	m_multipliers = new int[]{10, 2, 3, 2, 5, 2, 3, 2};

	public enum Highlight
	{
		Prize,
		Multiplier,
		Full,
	}


	//PROPERTIES
	public State _State
	{
		get;
		set;
	}

	public bool _Active
	{
		get;
		set;
	}

	void Awake()
	{
		m_audio = GetComponent<SpinnerAudio>();
		m_fx = GetComponentInChildren<SpinnerEffects>();
	}

	public void InitializePrizes()
	{
		m_prizes = new Prize[]{
			new Prize(100),
			new Prize(5),
			new Prize(15),
			new Prize(5),
			new Prize(50),
			new Prize(5),
			new Prize(15),
			new Prize(5) };
		AbbreviateAndRoundUpPrizes(m_prizes);
	}

	void AbbreviateAndRoundUpPrizes(Prize[] prizes)
	{
		for (int i = 0; i < prizes.Length; i++)
		{
			int coinPrize = prizes[i].CoinPrize;
			prizes[i].CoinPrize = StringFormats.RoundNumberToThreeDigits(coinPrize);
		}
	}

	public void OnPageOpen()
	{
		InitializePrizes();

		// The multiplier resets to 1, so a prize spin on its own pays its plain coin value.
		m_multiplier = 1;
		m_topRing.Initialize(m_prizes);
		m_bottomRing.Initialize(m_multipliers);

		// Randomize
		m_topRing.RandomizeRotation();
		m_bottomRing.RandomizeRotation();

		// Reset animation
		m_arrow.gameObject.SetActive(true);
		// Samples the arrow clip at time 0 to put the arrow back in its first pose.
		m_arrow.clip.SampleAnimation(m_arrow.gameObject, 0f);
	}

	public void OnBonusSpinEnabled()
	{
		m_arrow.Play();
	}

	public void SetHighlight(Highlight type)
	{
		for(int i = 0; i < m_highlighters.Length; i++)
		{
			// Only highlighters whose type matches stay active; all others are hidden.
			bool active = m_highlighters[i].m_type == type;
			m_highlighters[i].gameObject.SetActive(active);
		}
	}

	public void SpinTop()
	{
		if (_State == State.WaitingForPrizeSpin)
			StartCoroutine(SpinSequence(m_topRing));
	}

	public void SpinBottom()
	{
		if (_State == State.WaitingForMultiplierSpin)
			StartCoroutine(SpinSequence(m_bottomRing));
	}

	IEnumerator SpinSequence(SpinnerRing ring)
	{
		SingletonBehaviour<SpinnerPage>.Instance.InitializeState(State.Spinning, 0);

		ring.Stop();
		ring.Spin();

		// IsSpinning is first polled 0.1 seconds after Spin.
		yield return new WaitForSeconds(0.1f);

		while (ring.IsSpinning())
		{
			if (ring.ValidForTickAudio())
				m_audio.PlayTick();

			yield return null;
		}

		ring.Stop();
		yield return new WaitForSeconds(0.5f);

		// Select prize
		bool bigWin = false;
		if (ring.m_type == SpinnerRing.Type.Top)
		{
			// GetPrizeIndex is used as 1-based: a result of 1 selects entry 0, the big-win slot.
			int prizeIndex = ring.GetPrizeIndex() - 1;
			m_prize = m_prizes[prizeIndex].CoinPrize;

			if (prizeIndex == 0)
				bigWin = true;
		}
		else if (ring.m_type == SpinnerRing.Type.Bottom)
		{
			int multiplierIndex = ring.GetPrizeIndex() - 1;
			m_multiplier = m_multipliers[multiplierIndex];

			if (multiplierIndex == 0)
				bigWin = true;
		}

		// Example: m_prize 15 with m_multiplier 3 gives 45; after a top spin the multiplier stays
		// at whatever it was before, which is 1 from OnPageOpen unless a bottom spin changed it.
		int afterSpinAmount = m_prize * m_multiplier;

		// Flash and animate coins
		m_fx.Flash();
		m_fx.AnimateCoins();

		ring.Stabilize();

		// Play audio
		m_audio.PlayWinAudio(bigWin);

		// Open final prize window
		SingletonBehaviour<SpinnerPage>.Instance.InitializeState(ring.m_afterState, afterSpinAmount);
	}

	public void SetDim(Dim dim)
	{
		m_topRing.SetDim(dim);
		m_bottomRing.SetDim(dim);
	}
}
