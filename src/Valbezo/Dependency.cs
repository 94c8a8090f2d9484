/*
 * Models the conditions a shop item can depend on: owning an item, not owning it, comparing a
 * saved gameplay value, or the AddsDependency rule. Each dependency can be tested against live
 * state with IsDependencySatisfied or against a VirtualShopSave. A VirtualShopSave is a separate
 * store of int, float and bool entries grouped by Game.EEnvDict. CheckIntegrity validates a rule,
 * and IsGameplayDependency tells gameplay rules apart from the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

namespace Valbezo
{
    public abstract class Dependency
    {
        /// <summary>
        /// Every subclass must implement all four members.
        /// </summary>
        public abstract bool IsDependencySatisfied();
        public abstract bool IsDependencyVirtuallySatisfied(VirtualShopSave virtualSave);
        public abstract bool CheckIntegrity();
        public abstract bool IsGameplayDependency
        {
            get;
        }
    }

    public partial class ItemDependency : Dependency
    {
        private string _itemName;

        public ItemDependency(string itemName)
        {
            // Stores the name as given, with no null or empty check.
            _itemName = itemName;
        }

        public override bool IsDependencySatisfied()
        {
            return (Shop.kShopData[_itemName] as ShopItem).OwnedCount > 0;
        }

        public override bool IsDependencyVirtuallySatisfied(VirtualShopSave virtualSave)
        {
            return virtualSave.GetOwnedCount(Shop.kShopData[_itemName] as ShopItem) > 0;
        }

        public override bool CheckIntegrity()
        {
            return Shop.kShopData.ContainsKey(_itemName) && Shop.kShopData[_itemName] is ShopItem;
        }

        public override bool IsGameplayDependency
        {
            get { return false; }
        }
    }

    public partial class NoItemDependency : Dependency
    {
        private string _itemName;

        public NoItemDependency(string itemName)
        {
            // Same as ItemDependency: the name is kept unchecked.
            _itemName = itemName;
        }

        public override bool IsDependencySatisfied()
        {
            return (Shop.kShopData[_itemName] as ShopItem).OwnedCount == 0;
        }

        public override bool IsDependencyVirtuallySatisfied(VirtualShopSave virtualSave)
        {
            return virtualSave.GetOwnedCount(Shop.kShopData[_itemName] as ShopItem) == 0;
        }

        public override bool CheckIntegrity()
        {
            return Shop.kShopData.ContainsKey(_itemName) && Shop.kShopData[_itemName] is ShopItem;
        }

        public override bool IsGameplayDependency
        {
            get { return false; }
        }
    }

    public partial class GameplayDependency : Dependency
    {
        /// <summary>
        /// One bool operation, then five comparisons each for int and for float; _eValueType
        /// records which numeric family applies.
        /// </summary>
        public enum EOperation
        {
            E_OPERATION_BOOL,
            E_OPERATION_INT_GREATER,
            E_OPERATION_INT_GREATER_OR_EQUAL,
            E_OPERATION_INT_LESS,
            E_OPERATION_INT_LESS_OR_EQUAL,
            E_OPERATION_INT_EQUAL,

            E_OPERATION_FLOAT_GREATER,
            E_OPERATION_FLOAT_GREATER_OR_EQUAL,
            E_OPERATION_FLOAT_LESS,
            E_OPERATION_FLOAT_LESS_OR_EQUAL,
            E_OPERATION_FLOAT_EQUAL
        }

        public enum EValueType
        {
            E_VALUE_TYPE_BOOL,
            E_VALUE_TYPE_INT,
            E_VALUE_TYPE_FLOAT
        }

        /// <summary>
        /// Static and null at first, so one pattern object can serve every GameplayDependency once
        /// created.
        /// </summary>
        static Regex _simpleTestExpression = null;

        private EOperation _eOperation;
        private EValueType _eValueType;

        /// <summary>
        /// The two compare values sit side by side, one per numeric value type.
        /// </summary>
        private int _intCompareValue;
        private float _floatCompareValue;

        private string _saveKey;

        /// <summary>
        /// Takes the rule as unparsed text; _saveKey, _eOperation, _eValueType and the compare
        /// values are the fields that hold its parts.
        /// </summary>
        public GameplayDependency(string unParsedDependency)
        {
            // "saveKey" alone tests a bool; "saveKey op value" compares an int, or a float when
            // the value has a decimal point.
            if (_simpleTestExpression == null)
            {
                _simpleTestExpression = new Regex(@"^\s*(?<key>[\w.]+)\s*(?:(?<op>>=|<=|==|>|<)\s*(?<value>-?\d+(?<float>\.\d*)?))?\s*$");
            }
            Match match = _simpleTestExpression.Match(unParsedDependency);
            if (!match.Success)
            {
                return;
            }
            _saveKey = match.Groups["key"].Value;
            if (!match.Groups["op"].Success)
            {
                _eValueType = EValueType.E_VALUE_TYPE_BOOL;
                _eOperation = EOperation.E_OPERATION_BOOL;
                return;
            }
            int operation = System.Array.IndexOf(new string[] { ">", ">=", "<", "<=", "==" }, match.Groups["op"].Value);
            if (match.Groups["float"].Success)
            {
                _eValueType = EValueType.E_VALUE_TYPE_FLOAT;
                _eOperation = EOperation.E_OPERATION_FLOAT_GREATER + operation;
                _floatCompareValue = float.Parse(match.Groups["value"].Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                _eValueType = EValueType.E_VALUE_TYPE_INT;
                _eOperation = EOperation.E_OPERATION_INT_GREATER + operation;
                _intCompareValue = int.Parse(match.Groups["value"].Value);
            }
        }

        // The saved value tested and the int it is compared with (a rank is tested on the experience).
        public string SaveKey
        {
            get { return _saveKey; }
        }

        public int IntCompareValue
        {
            get { return _intCompareValue; }
        }

        public override bool IsDependencySatisfied()
        {
            Dictionary<string, object> gameplay;
            ValbezoGame._Settings.GetEnvironnementDict(Game.EEnvDict.E_ENV_DICT_GAMEPLAY, out gameplay);
            object value;
            gameplay.TryGetValue(_saveKey, out value);
            return Compare(value);
        }

        public override bool IsDependencyVirtuallySatisfied(VirtualShopSave virtualSave)
        {
            object value;
            if (!virtualSave.TryGetEntry(Game.EEnvDict.E_ENV_DICT_GAMEPLAY, _saveKey, out value))
            {
                return IsDependencySatisfied();
            }
            return Compare(value);
        }

        public override bool CheckIntegrity()
        {
            return _saveKey != null;
        }

        /// <summary>
        /// A missing value counts as false, 0 or 0f.
        /// </summary>
        bool Compare(object value)
        {
            switch (_eValueType)
            {
                case EValueType.E_VALUE_TYPE_BOOL:
                    return value != null && (bool)value;
                case EValueType.E_VALUE_TYPE_INT:
                    int intValue = value == null ? 0 : System.Convert.ToInt32(value);
                    switch (_eOperation)
                    {
                        case EOperation.E_OPERATION_INT_GREATER: return intValue > _intCompareValue;
                        case EOperation.E_OPERATION_INT_GREATER_OR_EQUAL: return intValue >= _intCompareValue;
                        case EOperation.E_OPERATION_INT_LESS: return intValue < _intCompareValue;
                        case EOperation.E_OPERATION_INT_LESS_OR_EQUAL: return intValue <= _intCompareValue;
                        default: return intValue == _intCompareValue;
                    }
                default:
                    float floatValue = value == null ? 0f : System.Convert.ToSingle(value);
                    switch (_eOperation)
                    {
                        case EOperation.E_OPERATION_FLOAT_GREATER: return floatValue > _floatCompareValue;
                        case EOperation.E_OPERATION_FLOAT_GREATER_OR_EQUAL: return floatValue >= _floatCompareValue;
                        case EOperation.E_OPERATION_FLOAT_LESS: return floatValue < _floatCompareValue;
                        case EOperation.E_OPERATION_FLOAT_LESS_OR_EQUAL: return floatValue <= _floatCompareValue;
                        default: return floatValue == _floatCompareValue;
                    }
            }
        }

        public override bool IsGameplayDependency
        {
            get { return true; }
        }
    }

    public partial class AddsDependency : Dependency
    {
        public AddsDependency()
        {
        }

        public override bool IsDependencySatisfied()
        {
            return !Shop.kPurchasableAds.NonConsumableAndOwned;
        }

        public override bool IsDependencyVirtuallySatisfied(VirtualShopSave virtualSave)
        {
            return virtualSave.GetOwnedCount(Shop.kPurchasableAds) == 0;
        }

        public override bool CheckIntegrity()
        {
            return Shop.kShopData.ContainsKey("PurchasableAds");
        }

        public override bool IsGameplayDependency
        {
            get { return false; }
        }
    }

    public partial class VirtualShopSave
    {
        /// <summary>
        /// The outer key is the environment and the inner key the entry name, so one name can hold
        /// different values in different environments.
        /// </summary>
        private Dictionary<Game.EEnvDict, Dictionary<string, BaseSaveEntry>> _virtualSave;

        enum EBaseSaveElementType
        {
            E_BASE_SAVE_ELEMENT_TYPE_INT,
            E_BASE_SAVE_ELEMENT_TYPE_FLOAT,
            E_BASE_SAVE_ELEMENT_TYPE_BOOL
        }

        private abstract partial class BaseSaveEntry
        {
            /// <summary>
            /// Each entry records its own type as an enum alongside its value field.
            /// </summary>
            private EBaseSaveElementType _eType;

            public BaseSaveEntry(EBaseSaveElementType eType)
            {
                _eType = eType;
            }

            public abstract object Value { get; }
        }

        private partial class IntSaveEntry : BaseSaveEntry
        {
            public int intValue;

            public IntSaveEntry(int value) : base(EBaseSaveElementType.E_BASE_SAVE_ELEMENT_TYPE_INT)
            {
                intValue = value;
            }

            public override object Value { get { return intValue; } }
        }

        private partial class FloatSaveEntry : BaseSaveEntry
        {
            public float floatValue;

            public FloatSaveEntry(float value) : base(EBaseSaveElementType.E_BASE_SAVE_ELEMENT_TYPE_FLOAT)
            {
                floatValue = value;
            }

            public override object Value { get { return floatValue; } }
        }

        private partial class BoolSaveEntry : BaseSaveEntry
        {
            public bool boolValue;

            public BoolSaveEntry(bool value) : base(EBaseSaveElementType.E_BASE_SAVE_ELEMENT_TYPE_BOOL)
            {
                boolValue = value;
            }

            public override object Value { get { return boolValue; } }
        }

        /// <summary>
        /// Only the outer dictionary is created here; each environment starts with no inner
        /// dictionary.
        /// </summary>
        public VirtualShopSave()
        {
            _virtualSave = new Dictionary<Game.EEnvDict, Dictionary<string, BaseSaveEntry>>();
        }

        /// <summary>
        /// C# picks the overload from the argument's type: SetEntry(env, name, 5) takes the int
        /// one, 5f the float one and true the bool one.
        /// </summary>
        public void SetEntry(Game.EEnvDict env, string entryName, int entryValue)
        {
            SetEntry(env, entryName, new IntSaveEntry(entryValue));
        }

        public void SetEntry(Game.EEnvDict env, string entryName, float entryValue)
        {
            SetEntry(env, entryName, new FloatSaveEntry(entryValue));
        }

        public void SetEntry(Game.EEnvDict env, string entryName, bool entryValue)
        {
            SetEntry(env, entryName, new BoolSaveEntry(entryValue));
        }

        void SetEntry(Game.EEnvDict env, string entryName, BaseSaveEntry entry)
        {
            if (!_virtualSave.ContainsKey(env))
            {
                _virtualSave[env] = new Dictionary<string, BaseSaveEntry>();
            }
            _virtualSave[env][entryName] = entry;
        }

        public bool TryGetEntry(Game.EEnvDict env, string entryName, out object value)
        {
            Dictionary<string, BaseSaveEntry> entries;
            BaseSaveEntry entry = null;
            value = null;
            if (_virtualSave.TryGetValue(env, out entries) && entries.TryGetValue(entryName, out entry))
            {
                value = entry.Value;
            }
            return entry != null;
        }

        /// <summary>
        /// The item's count in this save, else its real count.
        /// </summary>
        public int GetOwnedCount(ShopItem item)
        {
            object value;
            return TryGetEntry(Game.EEnvDict.E_ENV_DICT_GAMEPLAY, item.Id, out value) ? (int)value : item.OwnedCount;
        }
    }
}
