/*
 * Keeps one amount per resource type, keyed by sType values; setting a type replaces its amount
 * and reading an unset type gives 0.
 */
using System.Collections.Generic;

/// <summary>
/// Amounts of the player's resources, by resource type.
/// </summary>
public class ResourceGame
{
    /// <summary>
    /// A wrapped index; as a struct dictionary key it matches any sType with the same index by
    /// value.
    /// </summary>
    public struct sType
    {
        private int _index;

        public sType(int index)
        {
            _index = index;
        }
    }

    public static readonly sType kCredits = new sType(1);
    public static readonly sType kCoin = new sType(2);
    public static readonly sType kHealth = new sType(3);
    public static readonly sType kShield = new sType(4);
    public static readonly sType kEWT = new sType(5);
    public static readonly sType kSecondaryWeaponAmmo = new sType(6);

    private Dictionary<sType, int> _amounts = new Dictionary<sType, int>();

    public void setNumResource(sType type, int amount)
    {
        _amounts[type] = amount;
    }

    public int getNumResource(sType type)
    {
        int amount = 0;
        _amounts.TryGetValue(type, out amount);
        return amount;
    }
}
