/*
 * One state of an FSM<T>: Enter when the machine changes to it, Execute on each FSM.Update, Exit
 * when the machine leaves it. T is the owner passed to all three.
 */
public interface IFSMState<T>
{
    void Enter(T owner);

    void Execute(T owner);

    void Exit(T owner);
}
