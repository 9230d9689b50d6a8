/// <summary>
/// Declares no named values, so only its default of zero exists.
/// </summary>
public enum DEFEND_LEVEL {
}
