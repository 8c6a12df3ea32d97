/// <summary>
/// An effect with nothing beyond BaseRestore; Scene's PF_LineEffect prefab carries it.
/// </summary>
public class LineEffect : BaseRestore
{
}
