/*
 * Runs a sandbox where the offense and defense setups chosen in the assembler view become two
 * temporary soldiers on the battle grid. They also become an array of actions that play one after
 * another while the execution view times them. The assembler view's Execute event stores the
 * choice, swaps views, removes any earlier pair, spawns the new pair and starts playback after
 * DELAY. Each action's Finished event logs a breakpoint and starts the next action; after the last
 * one, timing stops. Replay rebuilds the stored choice, and Finish returns to the assembler view.
 */
using System.Collections;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

public class TortureExecutionController : MonoBehaviour
{
	/// <summary>
	/// Seconds waited after assembling before the first action runs.
	/// </summary>
	private const float DELAY = 1f;

	[SerializeField]
	protected TortureAssemblerView tortureAssemblerView;

	/// <summary>
	/// Editor-set cell coordinates, rounded to integers in Awake; for example (2.6, 3.4) becomes
	/// cell (3, 3).
	/// </summary>
	[SerializeField]
	protected Vector2 executorPositionVector;

	[SerializeField]
	protected Vector2 victimPositionVector;

	[SerializeField]
	protected Grid battleGrid;

	[SerializeField]
	private BattleCameraManager cameraManager;

	[SerializeField]
	protected TortureExecutionView tortureExecutionView;

	private TortureAssembler tortureAssembler;

	private TortureSoldierData executor;

	private TortureSoldierData victim;

	private Position executorPosition;

	private Position victimPosition;

	private IExecutable[] actions;

	/// <summary>
	/// Index of the running action; it equals actions.Length once all have finished, and Reset sets
	/// it back to 0.
	/// </summary>
	private int lastExecutedAction;

	/// <summary>
	/// Kept so Replay can rebuild the same pair and flags without going back to the assembler view.
	/// </summary>
	private TortureAssembleData lastTortureOffenseData;

	private TortureAssembleData lastTortureDefenseData;

	private bool isLastTortureMortal;

	private bool isLastTortureCritical;

	/// <summary>
	/// Action whose Finished event is subscribed; its type name labels the logged breakpoint.
	/// </summary>
	private IExecutable currentAction;

	private delegate void Procedure();

	/// <summary>
	/// Starts in assembly mode, with the execution view hidden and the camera static; event
	/// handlers are attached once, here.
	/// </summary>
	protected void Awake()
	{
		tortureExecutionView.Hide();
		tortureAssemblerView.Show();
		cameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.Static);
		victimPosition = new Position(Mathf.RoundToInt(victimPositionVector.x), Mathf.RoundToInt(victimPositionVector.y));
		executorPosition = new Position(Mathf.RoundToInt(executorPositionVector.x), Mathf.RoundToInt(executorPositionVector.y));
		tortureAssembler = new TortureAssembler(battleGrid);
		AddEventHandlers();
	}

	/// <summary>
	/// Both soldiers are placed at their cells before either LookAt call, so each turns toward the
	/// other's final position rather than its spawn point.
	/// </summary>
	private void CreateBattleSoldiers(TortureAssembleData tortureOffenseData, TortureAssembleData tortureDefenseData)
	{
		executor = CreateFakeBattleSoldierData(tortureOffenseData, isExecutor: true);
		executor.BattleSoldier.transform.position = battleGrid.GetCellPosition(executor.BattleSoldier.PositionOnGrid);
		victim = CreateFakeBattleSoldierData(tortureDefenseData, isExecutor: false);
		victim.BattleSoldier.transform.position = battleGrid.GetCellPosition(victim.BattleSoldier.PositionOnGrid);
		victim.BattleSoldier.transform.LookAt(executor.BattleSoldier.transform.position, Vector3.up);
		executor.BattleSoldier.transform.LookAt(victim.BattleSoldier.transform.position, Vector3.up);
		battleGrid.AddSoldier(executor.BattleSoldier);
		battleGrid.AddSoldier(victim.BattleSoldier);
	}

	/// <summary>
	/// Every spawned soldier starts at 100 of 100 health; the skill is not given to the soldier but
	/// travels in the returned data to the assembler.
	/// </summary>
	private TortureSoldierData CreateFakeBattleSoldierData(TortureAssembleData soldierInfo, bool isExecutor)
	{
		SoldierIdentity group = CreateSoldierIdentity(isExecutor);
		Position startPosition = GetSoldierPosition(isExecutor);
		SoldierInfo battleSoldierInfo = new SoldierInfo(group)
		{
			Class = soldierInfo.SoldierClass,
			StartPosition = startPosition,
			StartWeapon = soldierInfo.Weapon,
			MaxHealth = 100,
			Health = 100
		};
		BattleSoldier soldier = new BattleSoldier(battleSoldierInfo, initializeFromHealthPoints: false);
		BattleSoldierView battleSoldierView = SoldierAssembler.CreateBattleSoldier(soldier);
		return new TortureSoldierData
		{
			BattleSoldier = battleSoldierView,
			Weapon = soldierInfo.Weapon,
			Skill = soldierInfo.Skill
		};
	}

	/// <summary>
	/// The executor is soldier 0 in the player camp, the victim soldier 1 in the enemy camp.
	/// </summary>
	private SoldierIdentity CreateSoldierIdentity(bool isExecutor)
	{
		if (isExecutor)
		{
			return new SoldierIdentity(0, Camp.Player);
		}
		return new SoldierIdentity(1, Camp.Enemy);
	}

	private Position GetSoldierPosition(bool isExecutor)
	{
		if (isExecutor)
		{
			return executorPosition;
		}
		return victimPosition;
	}

	/// <summary>
	/// Timing is cleared and started before the first action, so breakpoint durations are measured
	/// from zero.
	/// </summary>
	private void ExecuteTorture()
	{
		tortureExecutionView.ResetTiming();
		tortureExecutionView.StartTiming();
		ExecuteNextTortureAction();
	}

	/// <summary>
	/// With an empty action array the timer stops at once, which also enables the Replay and Finish
	/// buttons.
	/// </summary>
	private void ExecuteNextTortureAction()
	{
		if (lastExecutedAction < actions.Length)
		{
			currentAction = actions[lastExecutedAction];
			Logger.Log($"Execute torture action of type {currentAction.GetType().Name}", "TORTURE_ROOM");
			currentAction.Finished += TortureAction_Finished;
			currentAction.Execute();
		}
		else
		{
			tortureExecutionView.StopTiming();
		}
	}

	/// <summary>
	/// The handler is removed before the index advances, since afterwards
	/// actions[lastExecutedAction] names the next action.
	/// </summary>
	private void TortureAction_Finished()
	{
		actions[lastExecutedAction].Finished -= TortureAction_Finished;
		lastExecutedAction++;
		tortureExecutionView.AddBreakPoint(currentAction.GetType().Name);
		ExecuteNextTortureAction();
	}

	/// <summary>
	/// Waits the given seconds of scaled game time, then calls the procedure once.
	/// </summary>
	private IEnumerator ExecuteProcedureAfterDelay(Procedure procedure, float delay)
	{
		yield return new WaitForSeconds(delay);
		procedure();
	}

	/// <summary>
	/// Checking executor alone is enough because both soldiers are always created together; on the
	/// first run neither exists.
	/// </summary>
	private void Reset()
	{
		lastExecutedAction = 0;
		if (executor != null)
		{
			battleGrid.RemoveSoldier(executor.BattleSoldier);
			Destroy(executor.BattleSoldier.gameObject);
			battleGrid.RemoveSoldier(victim.BattleSoldier);
			Destroy(victim.BattleSoldier.gameObject);
		}
	}

	private void AddEventHandlers()
	{
		tortureAssemblerView.Execute += TortureAssemblerView_Execute;
		tortureExecutionView.Finish += TortureExecutionView_Finish;
		tortureExecutionView.Replay += TortureExecutionView_Replay;
	}

	/// <summary>
	/// Reset runs before CreateBattleSoldiers, so the previous pair is removed from the grid before
	/// the new one is added.
	/// </summary>
	private void TortureAssemblerView_Execute(TortureSelectedEventArgs e)
	{
		Logger.Log($"Assemble torture. Execution data: {e.TortureOffenseData}, Defense data: {e.TortureDefenseData}", "TORTURE_ROOM");
		lastTortureOffenseData = e.TortureOffenseData;
		lastTortureDefenseData = e.TortureDefenseData;
		isLastTortureMortal = e.IsTortureMortal;
		isLastTortureCritical = e.IsTortureCritical;
		cameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.ManualControlling);
		tortureAssemblerView.Hide();
		tortureExecutionView.Show();
		Reset();
		CreateBattleSoldiers(e.TortureOffenseData, e.TortureDefenseData);
		AssembleAndPlayTorture();
	}

	private void AssembleAndPlayTorture()
	{
		actions = tortureAssembler.CreateTorture(executor, victim, isLastTortureMortal, isLastTortureCritical);
		StartCoroutine(ExecuteProcedureAfterDelay(ExecuteTorture, DELAY));
	}

	/// <summary>
	/// ResetTiming enables the buttons through StopTiming, so they are disabled again to stay off
	/// through the DELAY wait.
	/// </summary>
	private void TortureExecutionView_Replay()
	{
		Reset();
		tortureExecutionView.ResetTiming();
		tortureExecutionView.SetButtonsActive(false);
		CreateBattleSoldiers(lastTortureOffenseData, lastTortureDefenseData);
		AssembleAndPlayTorture();
	}

	/// <summary>
	/// The spawned pair stays on the grid; the next Execute's Reset removes it.
	/// </summary>
	private void TortureExecutionView_Finish()
	{
		tortureExecutionView.Hide();
		OnTortureExecuted();
	}

	private void OnTortureExecuted()
	{
		Logger.Log("Torture execution has been completed.", "TORTURE_ROOM");
		tortureExecutionView.ResetTiming();
		tortureAssemblerView.Show();
		cameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.Static);
	}
}
