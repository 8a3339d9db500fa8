/// <summary>
/// Callbacks fired when enter, reopen or exit transition animations finish.
/// </summary>
public interface ITransitionAnimationHandler
{
    void OnEnterAnimationComplete();
    void OnReopenAnimationComplete();
    void OnExitAnimationComplete();
}
