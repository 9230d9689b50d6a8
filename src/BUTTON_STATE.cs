/// <summary>
/// The three states a button can be in, valued 0 to 2.
/// </summary>
public enum BUTTON_STATE {
	NORMAL,
	DOWN,
	UP
}
