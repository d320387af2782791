/// <summary>
/// 有限状态机。
/// </summary>
public class FSM<T>  {
    /// <summary>
    /// Passed to every Enter, Execute and Exit call.
    /// </summary>
    private T owner;
    public IFSMState<T> CurrentState { get; private set; }
    public IFSMState<T> PreviousState { get; private set; }

    /// <summary>
    /// 有限状态机。
    /// </summary>
    /// <param name="owner">有限状态机所属者。</param>
    public FSM(T owner) {
        this.owner = owner;
    }

    /// <summary>
    /// 轮询有限状态机。
    /// </summary>
    public void Update() {
        if (CurrentState != null)
            CurrentState.Execute(owner);
    }

    /// <summary>
    /// 切换状态。
    /// </summary>
    /// <param name="newState">要切换到的新状态。</param>
    public void ChangeState(IFSMState<T> newState) {
        // PreviousState takes the state being left, and the old state's Exit runs before the new
        // state's Enter. Passing null exits the current state and leaves the machine idle, so
        // Update then does nothing.
        PreviousState = CurrentState;
        if (CurrentState != null)
            CurrentState.Exit(owner);
        CurrentState = newState;
        if (CurrentState != null)
            CurrentState.Enter(owner);
    }

    /// <summary>
    /// 将当前状态切换为前一个状态。
    /// </summary>
    public void RevertState() {
        // Repeated calls toggle. After changing to A and then B, RevertState returns to A and sets
        // PreviousState to B, so a second call goes back to B.
        ChangeState(PreviousState);
    }

    public bool IsCurrentState(IFSMState<T> state) {
        if (CurrentState == null) return false;
        // Compares runtime types, so two different instances of one state class count as the same
        // state; state must not be null.
        return CurrentState.GetType() == state.GetType();
    }

    public void Clear()
    {

    }

}
