/// <summary>
/// Receives damage messages.
/// </summary>
public interface IWeapon
{
	void SendDamageToTarget(DamageMessage message);
}
