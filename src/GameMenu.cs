/*
 * Drives the in-game HUD: each physics step it forwards the joystick direction to the gameplay
 * manager, and it mirrors score, coins, ability cooldowns and the tantrum meter into the UI. A
 * tutorial path reveals HUD elements one at a time. Reset must run before ShowEnd, because it sets
 * the slide timings and count-up bounds that ShowEnd and FixedUpdate read. ShowEnd arms an end
 * sequence that FixedUpdate plays in two stages: first the end panel slides in, then score and
 * coins count up from zero while a sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
	public Joystick joystick;
	public GameplayManager gameManager;
	public Text CoinText;
	public Text ScoreText;
	public Image AbilitySlot1;
	public Image AbilitySlot2;

	public GameObject EndUI;
	public Text EndScore;
	public Text EndBest;
	public Text NewBest;
	public Text EndCoins;
	public GameObject EndNewAbilities;

	public GameObject ChallengeComplete;

	public GameObject healthBar;
	public Image tantrumBar;
	public GameObject experienceBar;

	public GameObject elementUI;

	public GameObject endPanel;
	/// <summary>
	/// End-panel slide state; Reset sets it to a one-second slide from x -668 to 0.
	/// </summary>
	private float EndTime;
	private float EndTimeElapsed;
	private float EndXStartPos;
	private float EndXEndPos;

	private bool IsEnded;
	private int finalScore;
	private int finalCoins;
	/// <summary>
	/// ScoreTime is the count-up length that ShowEnd picks between ScoreTimeMin and ScoreTimeMax;
	/// ScoreTimeElapsed advances toward it in FixedUpdate.
	/// </summary>
	private float ScoreTime;
	private float ScoreTimeMax;
	private float ScoreTimeMin;
	private float ScoreTimeElapsed;

	public AudioClip endSoundLoop;
	private AudioSource gameMenuAudio;

	public GameObject pauseButton;
	public GameObject tantrumButton;

	public Image Fade;

	public Image Slot1Front;
	public Image Slot1Back;
	public Image Slot2Front;
	public Image Slot2Back;

	public GameObject MoveCircle;
	public GameObject Ability1;
	public GameObject Ability2;
	public GameObject tantrumContainer;

	public GameObject TutorialPanel;
	public GameObject TutorialDialog1;
	public GameObject TutorialDialog2;
	public GameObject TutorialDialog3;
	public GameObject TutorialDialog4;
	public GameObject TutorialDialog5;
	public GameObject TutorialDialog6;
	public GameObject TutorialDialog7;
	public GameObject BlockInputPanel;
	public GameObject TutorialContainer;

	void Start ()
	{
		gameMenuAudio = this.GetComponent<AudioSource>();
	}

	void FixedUpdate()
	{
		// Movement is forwarded every step, including after the game has ended.
		gameManager.SetPlayerMovement(joystick.moveDirection);

		if (IsEnded)
		{

			// Stage one slides the end panel; the score count-up only starts once the slide is
			// complete.
			if (EndTimeElapsed < EndTime)
			{
				EndTimeElapsed += Time.deltaTime;
				// Clamped so the Lerp factor ends at exactly 1 and the count-up branch takes over
				// on the next step.
				if (EndTimeElapsed > EndTime)
				{
					EndTimeElapsed = EndTime;
				}
					
				float newX = Mathf.Lerp(EndXStartPos, EndXEndPos, EndTimeElapsed / EndTime);
				// The width is read before offsetMin moves, so offsetMax can be set to keep the
				// panel the same width.
				float oldWidth = (endPanel.transform as RectTransform).rect.width;
				Vector2 oldMin = (endPanel.transform as RectTransform).offsetMin;
				oldMin.x = newX;
				(endPanel.transform as RectTransform).offsetMin = oldMin;

				Vector2 oldMax = (endPanel.transform as RectTransform).offsetMax;
				oldMax.x = newX + oldWidth;
				(endPanel.transform as RectTransform).offsetMax = oldMax;
			}
			else if (ScoreTimeElapsed < ScoreTime)
			{
				// Starts the sound once at the beginning of the count-up; it is stopped in the
				// step where the count reaches its end.
				if (!gameMenuAudio.isPlaying)
				{
					gameMenuAudio.Play();
				}
				ScoreTimeElapsed += Time.deltaTime;
				if (ScoreTimeElapsed > ScoreTime)
				{
					gameMenuAudio.Stop();
					ScoreTimeElapsed = ScoreTime;
				}
				// Truncating Lerp: finalScore 30 at factor 0.5 shows 15, and the clamp above makes
				// the last step show the exact totals.
				int newScore = (int)Mathf.Lerp(0, finalScore, ScoreTimeElapsed / ScoreTime);
				int newCoins = (int)Mathf.Lerp(0, finalCoins, ScoreTimeElapsed / ScoreTime);
				EndScore.text = newScore.ToString();
				EndCoins.text = newCoins.ToString();
			}
		}

	}

	public void ReportTantrum(float percentage)
	{
		// The percentage is used directly as a 0 to 1 fill fraction.
		tantrumBar.fillAmount = percentage;
		// The tantrum can only be started from a full meter, and not while one runs.
		tantrumButton.SetActive(percentage >= 1 && !Globals.IsHavingTantrum);
	}

	/// <summary>
	/// Starts the tutorial with only the first dialog showing, input blocked and the play HUD
	/// hidden; the Show methods below then reveal the elements in order.
	/// </summary>
	public void StartTutorial()
	{
		TutorialContainer.SetActive(true);
		TutorialPanel.SetActive(true);
		TutorialDialog1.SetActive(true);
		TutorialDialog2.SetActive(false);
		TutorialDialog3.SetActive(false);
		TutorialDialog4.SetActive(false);
		TutorialDialog5.SetActive(false);
		TutorialDialog6.SetActive(false);
		TutorialDialog7.SetActive(false);
		BlockInputPanel.SetActive(true);
		MoveCircle.SetActive(false);
		healthBar.SetActive(false);
		pauseButton.SetActive(false);
		Ability1.SetActive(false);
		Ability2.SetActive(false);
		tantrumContainer.SetActive(false);
		experienceBar.SetActive(false);
	}

	/// <summary>
	/// This is the first reveal step; each later Show method deactivates the BigSmall2D effect that
	/// the step before it started.
	/// </summary>
	public void ShowMovement()
	{
		MoveCircle.SetActive(true);
		MoveCircle.GetComponent<BigSmall2D>().Activate();
	}

	/// <summary>
	/// The order of steps is movement, attack, health, tantrum, leveling and finish, each passing
	/// the highlight to the next element.
	/// </summary>
	public void ShowAttack()
	{
		MoveCircle.GetComponent<BigSmall2D>().Deactivate();
		Ability1.gameObject.SetActive(true);
		Ability2.gameObject.SetActive(true);
		Ability1.GetComponent<BigSmall2D>().Activate();
		Ability2.GetComponent<BigSmall2D>().Activate();
	}

	public void ShowHealth()
	{
		Ability1.GetComponent<BigSmall2D>().Deactivate();
		Ability2.GetComponent<BigSmall2D>().Deactivate();
		healthBar.gameObject.SetActive(true);
		healthBar.GetComponent<BigSmall2D>().Activate();
	}

	public void ShowTemperTantrum()
	{
		healthBar.GetComponent<BigSmall2D>().Deactivate();
		tantrumContainer.gameObject.SetActive(true);
		tantrumContainer.GetComponent<BigSmall2D>().Activate();
	}

	public void ShowLevelingUp()
	{
		tantrumContainer.GetComponent<BigSmall2D>().Deactivate();
		experienceBar.gameObject.SetActive(true);
		experienceBar.GetComponent<BigSmall2D>().Activate();
	}

	public void ShowFinish()
	{
		experienceBar.GetComponent<BigSmall2D>().Deactivate();
	}
	/// <summary>
	/// Only hides the panel and the input blocker; elements revealed during the steps stay up, and
	/// TutorialContainer stays active.
	/// </summary>
	public void EndTutorial()
	{
		TutorialPanel.SetActive(false);
		BlockInputPanel.SetActive(false);
		pauseButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Restores the full HUD, hides the end and tutorial UI, and rearms the values for the end
	/// sequence; it runs before each play session.
	/// </summary>
	public void Reset()
	{
		TutorialContainer.SetActive(false);
		MoveCircle.gameObject.SetActive(true);
		healthBar.gameObject.SetActive(true);
		pauseButton.SetActive(true);
		Ability1.gameObject.SetActive(true);
		Ability2.gameObject.SetActive(true);
		tantrumContainer.gameObject.SetActive(true);
		experienceBar.gameObject.SetActive(true);

		TutorialPanel.SetActive(false);
		EndUI.gameObject.SetActive(false);
		elementUI.gameObject.SetActive(true);
		EndTimeElapsed = 0;
		EndXStartPos = -668;
		EndXEndPos = 0;
		EndTime = 1;

		IsEnded = false;
		ScoreTimeMin = 1;
		ScoreTimeMax = 2;
		ScoreTimeElapsed = 0;
		joystick.Reset();
	}

	public void ReportScore(int score)
	{
		ScoreText.text = score.ToString();
	}

	public void ReportCoinsCollected(int coins)
	{
		CoinText.text = coins.ToString();
	}

	/// <summary>
	/// Slot numbers other than 1 or 2 are ignored.
	/// </summary>
	public void ReportAbilityCooldown(int abilitySlot, float percent)
	{
		if (abilitySlot == 1)
		{
			AbilitySlot1.fillAmount = percent;
		}
		else if (abilitySlot == 2)
		{
			AbilitySlot2.fillAmount = percent;
		}
	}

	/// <summary>
	/// Count-up time grows with score as Lerp(1, 2, score / 50), so a score of 25 gives 1.5 s and a
	/// score of 50 or more gives 2 s.
	/// </summary>
	public void ShowEnd(int score, int best, int coins, bool newAbilities)
	{
		EndUI.SetActive(true);
		ScoreTime = Mathf.Lerp(ScoreTimeMin, ScoreTimeMax, score / 50.0f);
		ScoreTime = Mathf.Min(ScoreTime, ScoreTimeMax);
		// A zero score skips the count-up entirely, and the texts stay at the "0" set below.
		if (score == 0)
		{
			ScoreTime = 0;
		}

		finalScore = score;
		finalCoins = coins;
		// Beating the best score shows the new-best label in place of the best line.
		if (score > best)
		{
			EndScore.gameObject.SetActive(true);
			EndBest.gameObject.SetActive(false);
			EndScore.text = "0";
			EndCoins.text = "0";
			NewBest.gameObject.SetActive(true);
		}
		else
		{
			EndScore.gameObject.SetActive(true);
			EndBest.gameObject.SetActive(true);
			NewBest.gameObject.SetActive(false);
			EndScore.text = "0";
			EndCoins.text = "0";
			EndBest.text = "Best: " + best.ToString();
		}

		EndNewAbilities.SetActive(newAbilities);

		IsEnded = true;
	}
}
