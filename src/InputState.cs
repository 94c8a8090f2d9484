/// <summary>
/// Global input state moved by InputManager.inputState: the game takes input, takes none, or
/// leaves it to the DSA power.
/// </summary>
public enum InputState
{
	GAMEINPUT,
	NOINPUT,
	DSAINPUT
}
