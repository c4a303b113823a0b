using System;

namespace LorbeRel.Merit
{
    /// <summary>
    /// Global values are shared by reference between containers; Local ones are copied; Volatile
    /// ones are removed by ClearVolatiles; Level and SceneLifetime values are copied, not shared.
    /// </summary>
    public enum Scope { Local, Global, Volatile, Level, SceneLifetime }


    /// <summary>
    /// A value with long bit precision. Scope tells if the value is attached to dedicated entity, or if possibly can be used by
    /// all entities. 
    /// </summary>
    /// 
    public interface IRequiredValue : IValue
    {
        RequiredExchange Exchange { get; set; }
        RequiredOperator Operator { get; set; }
    }
    public interface IValue
    {
        Scope ValueScope { get; set; }
        long Amount { get; set; }
        void Add(long value);
        void Invert();
        bool IsReferenceValue();

    }
    public class Value  : IValue
    {
        private Scope scope;
        private long amount;

        public Scope ValueScope
        {
            get { return scope; }
            set { scope = value; }
        }


        public long Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        /// <summary>
        /// Convert.ToInt64 throws on input it cannot convert and rounds fractional numbers.
        /// </summary>
        public static Value Create(object val, Scope scope = Scope.Local)
        {
            return new Value(Convert.ToInt64(val), scope);
        }
        public Value() { }

        public Value GetCopy()
        {
            return new Value(Amount, ValueScope);
        }

        public Value(long amount, Scope scope = Scope.Local)
        {
            Amount = amount;
            ValueScope = scope;
        }


        public void Add(long value)
        {
            Amount += value;
        }

        public void Invert()
        {
            // Negating long.MinValue leaves it unchanged.
            Amount = -1 * Amount;
        }

        /// <summary>
        /// Only Global scope counts as a reference value; Volatile is treated like Local when
        /// copying.
        /// </summary>
        public bool IsReferenceValue()
        {
            return (ValueScope == Scope.Global);
        }


        public bool IsLocal()
        {
            return ValueScope == Scope.Local;
        }

        public bool AddToValue()
        {
            return (ValueScope == Scope.Local);
        }
    }
}
