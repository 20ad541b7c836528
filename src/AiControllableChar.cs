using UnityEngine;


/// <summary>
/// Used to represent the motor of this monobehaviour class and deal with input
/// </summary>
public class AiControllableChar : MonoBehaviour
{
	//State Pattern
	public BaseAI<AiControllableChar> AI;

	/// <summary>
	/// Character stats with cooldowns in seconds; nothing here reads them yet.
	/// </summary>
	public float health;
	public float healthreshold = 300;
	public float healCooldownInSeconds = 25;
	public float repelCooldownInSeconds = 10;
	public float attackCooldownInSeconds = 1;

	private void Start() {
		AI = new BaseAI<AiControllableChar>();
		AI.Awake(this);
		AI.ChangeState(StateExample.instance);
	}

	//
	// Passthru for convenience
	//
	public void ChangeState(AiState<AiControllableChar> state) {
		AI.ChangeState(state);
	}

	private void Update() {
		AI.Update();
	}

	private void FixedUpdate() {
		AI.FixedUpdate();
	}

}
