/*
 * Runs the toy-chest opening. The first click plays the chest animation and lifts the question
 * cube. A second click, once two seconds have passed, bursts the cube, and 1.5 seconds later the
 * loot dialog opens and grants one costume. Reset rewinds the chest to the Open state at speed 0
 * and puts the cube back.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class LootPanel : MonoBehaviour, IPointerClickHandler
{
	public Animator chest;
	public GameObject arrow;
	public QuestionCube cube;

	private bool HasClicked;
	private float WaitTimeLeft;

	private float LootDialogTimeLeft;
	public GameObject lootDialog;
	private bool CubeClicked;
	private bool HasGottenCostume;

	void Start ()
	{
		HasGottenCostume = false;
		HasClicked = false;
		CubeClicked = false;
	}

	public void Reset()
	{
		chest.Play("Open");
		chest.speed = 0;
		cube.gameObject.SetActive(true);
		cube.Reset();
		arrow.SetActive(true);

		lootDialog.SetActive(false);

		HasGottenCostume = false;
		HasClicked = false;
		CubeClicked = false;
	}

	void Update ()
	{
		if (HasClicked)
		{
			// Counts down to exactly 0, which is the value the second-click check compares
			// against.
			WaitTimeLeft -= Time.deltaTime;
			if (WaitTimeLeft < 0)
			{
				WaitTimeLeft = 0;
			}

		}

		if (CubeClicked)
		{
			LootDialogTimeLeft -= Time.deltaTime;
			if (LootDialogTimeLeft < 0)
			{
				LootDialogTimeLeft = 0;
				lootDialog.SetActive(true);

				// This guard makes the costume be granted once, even though this branch runs every
				// frame after the timer ends.
				if (!HasGottenCostume)
				{
					HasGottenCostume = true;
					lootDialog.GetComponent<LootDialog>().GetRandomCostume();
				}
			}
		}

	}

	public void OnPointerClick (PointerEventData data)
	{
		if (!HasClicked)
		{
			arrow.SetActive(false);
			chest.Play("Open");

			chest.speed = 1;
			cube.StartCube();

			HasClicked = true;
			WaitTimeLeft = 2f;
		}
		else if (WaitTimeLeft == 0)
		{
			// Reached only after the two-second wait; clicks before then do nothing.
			cube.CreateExplosion();
			cube.gameObject.SetActive(false);
			CubeClicked = true;
			LootDialogTimeLeft = 1.5f;
		}
	}
}
