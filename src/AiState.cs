/// <summary>
/// A state of the FSM run by BaseAI; each hook gets the entity that owns the machine.
/// </summary>
public interface AiState<T>
{
	void Init(T entity);
	void Execute(T entity);
	void ExecuteFixed(T entity);
	void End(T entity);
}
