/*
 * Wraps a Value with two flags that decide how a requirement is checked and spent: the exchange
 * kind (pay or merely have) and the comparison operator. ValuesContainer.MatchesUpTo reads the
 * operator helpers and compares Amount against the held value, while
 * RequiredValuesContainer.ToPayValues filters on NeedToPay. Amount, Add, Invert and
 * IsReferenceValue forward to the wrapped Value, so they throw NullReferenceException while
 * ReqValue is unset, as after the parameterless constructor.
 */
namespace LorbeRel.Merit
{
    public class RequiredValue 
    {
        private Value reqValue;
        private RequiredExchange exchange;
        private RequiredOperator op;

        public Value ReqValue
        {
            get { return reqValue; }
            set { reqValue = value; }
        }

        public RequiredExchange Exchange
        {
            get { return exchange; }
            set { exchange = value; }
        }

        public RequiredOperator Operator
        {
            get { return op; }
            set { op = value; }
        }

        /// <summary>
        /// Uses the same defaults as the other constructor (pay, at-least comparison); ReqValue
        /// stays null until it is assigned.
        /// </summary>
        public RequiredValue()
        {
            Exchange = RequiredExchange.Pay;
            Operator = RequiredOperator.GreaterThan;
        }

        public RequiredValue(Value required, RequiredExchange exchange = RequiredExchange.Pay, RequiredOperator op = RequiredOperator.GreaterThan)
        {
            ReqValue = required;
            Exchange = exchange;
            Operator = op;
        }

        /// <summary>
        /// Deep copy: the wrapped Value is duplicated too, so changing the copy's Amount leaves the
        /// original untouched, even for a Global value.
        /// </summary>
        public RequiredValue GetCopy()
        {
            return new RequiredValue(ReqValue.GetCopy(), Exchange, Operator);
        }

        /// <summary>
        /// Returns a fresh Value, so callers such as ToValues can change it without altering the
        /// requirement.
        /// </summary>
        public Value ToValue()
        {
            return ReqValue.GetCopy();
        }

        public bool NeedToHave()
        {
            return Exchange==RequiredExchange.Have;
        }

        /// <summary>
        /// Pearls is an alias of Pay in the enum, so a Pearls requirement also returns true here.
        /// </summary>
        public bool NeedToPay()
        {
            return Exchange == RequiredExchange.Pay;
        }


        public bool NeedExact()
        {
            return Operator == RequiredOperator.Equals;
        }

        /// <summary>
        /// GreaterThan is inclusive: MatchesUpTo accepts a held amount equal to or above the
        /// requirement.
        /// </summary>
        public bool NeedExactOrMore()
        {
            return Operator == RequiredOperator.GreaterThan;
        }

        /// <summary>
        /// LessThan is inclusive as well: a held amount equal to or below the requirement passes.
        /// </summary>
        public bool NeedExactOrLess()
        {
            return Operator == RequiredOperator.LessThan;
        }

        public long Amount
        {
            get { return ReqValue.Amount; }
            set { ReqValue.Amount = value; }
        }


        public void Add(long value)
        {
            ReqValue.Add(value);
        }

        /// <summary>
        /// Negates the wrapped amount in place; if that Value object is also stored elsewhere by
        /// reference, the change shows there too.
        /// </summary>
        public void Invert()
        {
            ReqValue.Invert();
        }

        public bool IsReferenceValue()
        {
            return ReqValue.IsReferenceValue();
        }
    }
}
