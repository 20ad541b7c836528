/*
 * Stateless example state for AiControllableChar, exposed as a single shared instance. Its Init,
 * Execute, ExecuteFixed and End handlers are all empty, so a character in this state does nothing
 * on its own.
 */
using UnityEngine;

public class StateExample : AiState<AiControllableChar>
{
	static readonly StateExample _instance = new StateExample();

	//
	// properties
	//
	public static StateExample instance { get { return _instance; } }
	
	//
	// AiState members
	//   
	public void Init(AiControllableChar c) {
	}
	
	public void Execute(AiControllableChar c) {
	}
	
	public void ExecuteFixed(AiControllableChar c) {
	}
	
	public void End(AiControllableChar c) {
	}
}
