/// <summary>
/// An abstract game mode that declares no members beyond those of BaseGameMode.
/// </summary>
public abstract class MultiPlayerGC : BaseGameMode
{
}
