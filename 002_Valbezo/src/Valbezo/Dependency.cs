/*
 * Models the conditions a shop item can depend on: owning an item, not owning it, comparing a
 * saved gameplay value, or the AddsDependency rule. Each dependency can be tested against live
 * state with IsDependencySatisfied or against a VirtualShopSave. A VirtualShopSave is a separate
 * store of int, float and bool entries grouped by Game.EEnvDict. CheckIntegrity validates a rule,
 * and IsGameplayDependency tells gameplay rules apart from the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using Valbezo;
using Valbezo.PersistentObject.StateFlags;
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
            throw new System.NotImplementedException();
        }

        public override bool IsDependencyVirtuallySatisfied(VirtualShopSave virtualSave)
        {
            throw new System.NotImplementedException();
        }

        public override bool CheckIntegrity()
        {
            throw new System.NotImplementedException();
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
            throw new System.NotImplementedException();
        }

        public override bool IsDependencyVirtuallySatisfied(VirtualShopSave virtualSave)
        {
            throw new System.NotImplementedException();
        }

        public override bool CheckIntegrity()
        {
            throw new System.NotImplementedException();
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
        }

        public override bool IsDependencySatisfied()
        {
            throw new System.NotImplementedException();
        }

        public override bool IsDependencyVirtuallySatisfied(VirtualShopSave virtualSave)
        {
            throw new System.NotImplementedException();
        }

        public override bool CheckIntegrity()
        {
            throw new System.NotImplementedException();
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
            throw new System.NotImplementedException();
        }

        public override bool IsDependencyVirtuallySatisfied(VirtualShopSave virtualSave)
        {
            throw new System.NotImplementedException();
        }

        public override bool CheckIntegrity()
        {
            throw new System.NotImplementedException();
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
            }
        }

        private partial class IntSaveEntry : BaseSaveEntry
        {
            public int intValue;

            public IntSaveEntry(int value) : base(EBaseSaveElementType.E_BASE_SAVE_ELEMENT_TYPE_INT)
            {
                intValue = value;
            }
        }

        private partial class FloatSaveEntry : BaseSaveEntry
        {
            public float floatValue;

            public FloatSaveEntry(float value) : base(EBaseSaveElementType.E_BASE_SAVE_ELEMENT_TYPE_FLOAT)
            {
                floatValue = value;
            }
        }

        private partial class BoolSaveEntry : BaseSaveEntry
        {
            public bool boolValue;

            public BoolSaveEntry(bool value) : base(EBaseSaveElementType.E_BASE_SAVE_ELEMENT_TYPE_BOOL)
            {
                boolValue = value;
            }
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
        }

        public void SetEntry(Game.EEnvDict env, string entryName, float entryValue)
        {
        }

        public void SetEntry(Game.EEnvDict env, string entryName, bool entryValue)
        {
        }
    }
}
