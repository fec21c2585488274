/// <summary>
/// Holds 死亡动作 as a constant alias for AState.Die.
/// </summary>
public static class ActionState
{
    public const AState 死亡动作 = AState.Die;
}
