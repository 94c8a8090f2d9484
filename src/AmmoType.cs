/// <summary>
/// What a shot is made of; characters pick their hit and death animations by it.
/// </summary>
public enum AmmoType
{
	E_BULLET,
	E_EXPLOSIVE,
	E_FIRE
}
