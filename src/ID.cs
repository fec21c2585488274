/// <summary>
/// Hero data IDs, numbered as ItemData.iStatus.
/// </summary>
public enum ID
{
    李朔 = 1,
    幽光 = 2,
    沐风 = 3,
    依栽水 = 4,
    季舒叶 = 5,
}
