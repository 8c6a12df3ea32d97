/// <summary>
/// A Parent_Pop popup that only adds the public int field continueType.
/// </summary>
public class GameContinuePop : Parent_Pop
{
    public int continueType;
}
