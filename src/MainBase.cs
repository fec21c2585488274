/// <summary>
/// Base of the main menu tab panels; they open and close like any EscCloseBase panel.
/// </summary>
public class MainBase : EscCloseBase
{
}
