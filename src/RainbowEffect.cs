/// <summary>
/// Declares a BaseRestore subtype that adds no members of its own.
/// </summary>
public class RainbowEffect : BaseRestore
{
}
