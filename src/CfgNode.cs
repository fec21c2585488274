/// <summary>
/// Plain data record tying a numeric id and a name to a model path.
/// </summary>
public class CfgNode
{
    public int id;
    public string name;
    public string modelPath;
}
