/// <summary>
/// Declares two contracts: one runs an action; one resets, reports readiness and state.
/// </summary>
internal interface IExecutable
{
	void Execute();
}

internal interface IStatusProvider
{
	void Reset();

	bool IsReady();

	object GetState();
}
