using System.Collections.Generic;

namespace LorbeRel.Merit
{
    /// <summary>
    /// A container for values that are required to some kind of task. 
    /// Containts requirement number and operator and the exchange type for that required value.
    /// </summary>
    public class RequiredValuesContainer : Dictionary<string, RequiredValue>
    {

        /// <summary>
        /// An existing key is overwritten, not combined; the Value is kept by reference.
        /// </summary>
        public void AddRequirement(string key, Value required, RequiredExchange exchange = RequiredExchange.Pay, RequiredOperator op = RequiredOperator.GreaterThan)
        {
            RequiredValue reqValue = new RequiredValue(required, exchange, op);
            this[key] = reqValue;
        }

        /// <summary>
        /// Returns copies of the required amounts, so the result can be changed freely.
        /// </summary>
        public ValuesContainer ToValues()
        {
            ValuesContainer values = new ValuesContainer();
            foreach (var key in this.Keys)
            {
                values[key] = this[key].ToValue();
            }
            return values;
         
        }

        /// <summary>
        /// Returns the required values that are used using "Pay" temperament. If global
        /// parameter is set on, returns only global values.
        /// </summary>
        /// <param name="shouldBeGlobal"></param>
        /// <returns></returns>
        public ValuesContainer ToPayValues(bool shouldBeGlobal = false)
        {
            ValuesContainer values = new ValuesContainer();
            foreach (var key in this.Keys)
            {
                // When shouldBeGlobal is set, only Global (reference) Pay values are returned;
                // Have requirements are never returned.
                if (this[key].NeedToPay() 
                    && (!shouldBeGlobal  || (shouldBeGlobal && this[key].ReqValue.IsReferenceValue()))) 
                        values[key] = this[key].ToValue();
            }
            return values;
        }

        public RequiredValuesContainer GetCopy()
        {
            RequiredValuesContainer copy = new RequiredValuesContainer();
            foreach (var key in this.Keys)
            {
                copy.Add(key, this[key].GetCopy());
            }
            return copy;
        }
    }
}
