/*
 * Maps string keys to Value objects and implements the merge rules between such maps. Global-scope
 * values are stored by reference, so adding one puts the caller's object into the slot, while
 * other scopes are summed by amount or inserted as copies. AddValues, AddOrOverwriteValues and
 * AddToExistingValues all route to one private worker whose flags choose add, overwrite, or
 * add-only-if-present. MatchesUpToValues tests this container against a RequiredValuesContainer
 * using each requirement's operator, and TransitionTable uses it to pick a transition.
 * ClearVolatiles and ClearGlobals remove entries by scope or by key list.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace LorbeRel.Merit
{
    public class ValuesContainer : Dictionary<string,Value>
    {
        /// <summary>
        /// Gets the value attached to the key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>Returns null if no value exists with given key.</returns>
        public Value GetValue(string key)
        {

            // Avoids the KeyNotFoundException the indexer would throw; a key mapped to null also
            // yields null.
            if (!ContainsKey(key))
                return null;
            return this[key];
        }




        /// <summary>
        /// Sets value reference to given key. Creates new if one doesn't exist.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetValueReference(string key, Value value)
        {
            // New keys go through AddNewValue, which copies non-Global values; an existing key
            // gets the given object itself, whatever its scope.
            if (!ContainsKey(key))
                this.AddNewValue(key, value);
            else
                this[key] = value;
        }



        /// <summary>
        /// Sets an amount to value given key if exist. If doesn't,
        /// a new value with the amount is created. Scope is not changed.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="amount"></param>
        public void SetValue(string key, long amount)
        {
            // A missing key gets a new Local value; an existing entry keeps its object and scope,
            // so a Global value shared with other containers changes for all of them.
            if (!ContainsKey(key))
                this.AddNewValue(key, new Value(amount, Scope.Local));
            else
                this[key].Amount = amount;
        }

        /// <summary>
        /// An existing entry receives only the amount; a missing key gets a copy that keeps the
        /// given scope, so the caller's object is never stored.
        /// </summary>
        public void SetValueOf(string key, Value value)
        {
            if (!ContainsKey(key))
                AddNewValue(key, value.GetCopy());
            else
                this[key].Amount = value.Amount;
        }


        public long GetValueAmount(string key)
        {
            Value v = GetValue(key);
            // A missing key reads as 0, the same result as a stored zero.
            return (v == null ? 0 : v.Amount);
        }


        /// <summary>
        /// Example: CreateFor("gold", 5) yields a container with one entry, a new Local Value of 5.
        /// </summary>
        public static ValuesContainer CreateFor(string key, long value, Scope scope = Scope.Local)
        {

            return CreateFor(key, new Value(value, scope));

        }
        /// <summary>
        /// Stores the given object as it is, without copying, whatever its scope.
        /// </summary>
        public static ValuesContainer CreateFor(string key, Value value)
        {
            ValuesContainer container = new ValuesContainer();
            container[key] = value;
            return container;
        }


        public void AddValues(ValuesContainer values)
        {
            AddValues(values, false, false);
        }

        public void AddOrOverwriteValues(ValuesContainer values)
        {
            AddValues(values, false, true);
        }

        public void AddToExistingValues(ValuesContainer values)
        {
            AddValues(values, true, false);
        }

        /// <summary>
        /// Flags are tested in order, so overwrite wins over onlyToExisting. Example with local
        /// values: this holds a=2 and values holds a=3, b=1; plain add gives a=5, b=1; overwrite
        /// gives a=3, b=1; existing-only gives a=5 and no b.
        /// </summary>
        private void AddValues(ValuesContainer values, bool onlyToExisting, bool overWrite)
        {
            // A null source leaves the container unchanged for all three public wrappers.
            if (values == null) return;

            foreach (string key in values.Keys)
            {
                if (overWrite)
                    this.SetValue(key, values[key].Amount);
                else if (!onlyToExisting)
                    this.AddValueSafe(key, values[key]);
                else if (onlyToExisting && this.Keys.Contains(key))
                    this.AddValue(key, values[key]);
            }

        }

        /// <summary>
        /// Unlike AddValues, every key must already exist: AddValueAmount throws
        /// KeyNotFoundException on a missing one, and scope is ignored. Example: a=5 minus a=2
        /// leaves a=3.
        /// </summary>
        public void SubtractValues(ValuesContainer values)
        {

            foreach (string key in values.Keys)
                this.AddValueAmount(key, values[key].Amount * -1);


        }



        /// <summary>
        /// Uses Dictionary.Add, so a duplicate key throws ArgumentException. Global values are
        /// stored by reference, others as a new Value with the same amount and scope.
        /// </summary>
        public void AddNewValue(string key, Value value)
        {
            if (value.IsReferenceValue())
                this.Add(key, value);
            else
                this.Add(key, new Value(value.Amount, value.ValueScope));
        }

        /// <summary>
        /// Uses an exception for the missing-key case: for a non-Global value the indexer throws
        /// KeyNotFoundException and the catch inserts a copy. A Global value replaces or creates
        /// the slot through the indexer setter directly.
        /// </summary>
        public void AddValue(string key, Value value)
        {
            try
            {


                if (value.IsReferenceValue())
                    this[key] = value;
                else
                    this[key].Add(value.Amount);

            }
            catch (Exception)
            {
                if (value.IsReferenceValue())
                    this.Add(key, value);
                else
                    this.Add(key, value.GetCopy());

            }
            
        }

        public void AddValueAmount(string key, long amount)
        {

            // Changes the stored object in place; the key must exist, otherwise the indexer throws
            // KeyNotFoundException.
            this[key].Amount += amount;


        }

        /// <summary>
        /// Same outcome as AddValue, but checks the key first. Example: an existing local a=2 plus
        /// a local a=3 becomes 5 in the same object; adding a Global a=3 instead puts that Global
        /// object in the slot.
        /// </summary>
        public void AddValueSafe(string key, Value value)
        {

            if (ContainsKey(key))
            {
                if (value.IsReferenceValue())
                    this[key] = value;
                else
                    this[key].Add(value.Amount);
            }
            else
            {
                if (value.IsReferenceValue())
                    this.Add(key, value);
                else
                {
                    Value newValue = value.GetCopy();
                    this.Add(key, newValue);
                }

            }
        }



        public void ClearVolatiles()
        {
            // Keys are gathered first because removing entries while enumerating the dictionary
            // throws InvalidOperationException.
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, Value> val in this)
            {
                if (val.Value.ValueScope == Scope.Volatile)
                    keys.Add(val.Key);
            }


            foreach (string key in keys)
                this.Remove(key);

        }


        public void ClearGlobals(List<string> globalsToClear)
        {
            // Removes every listed key regardless of its scope; Dictionary.Remove ignores keys
            // that are absent.
            foreach (string key in globalsToClear)
                this.Remove(key);

        }

        /// <summary>
        /// Missing keys are skipped; found entries go through AddNewValue, so Global ones stay
        /// shared and the rest are copied, and a key listed twice throws ArgumentException.
        /// </summary>
        public ValuesContainer GetMany(List<string> keys)
        {
            ValuesContainer lst = new ValuesContainer();
            foreach (string key in keys)
            {
                if (ContainsKey(key))
                    lst.AddNewValue(key, this[key]);
            }
            return lst;
        }


        /// <summary>
        /// Returns a list of keys to global values.
        /// </summary>
        /// <returns></returns>
        public List<string> GetGlobalKeys()
        {
            // The resulting key list has the shape that ClearGlobals takes.
            List<string> lst = new List<string>();
            foreach (var key in this.Keys)
            {
                if (this[key].IsReferenceValue())
                    lst.Add(key);   
            }
            return lst;
        }

        public ValuesContainer CopyLocals()
        {
            // Only Local entries are included, as fresh Local values; Global, Volatile, Level and
            // SceneLifetime entries are left out.
            ValuesContainer lst = new ValuesContainer();
            foreach (var key in this.Keys)
            {
                if (this[key].IsLocal())
                    lst.AddNewValue(key, new Value(this[key].Amount,Scope.Local));

            }
            return lst;
        }

        /// <summary>
        /// Checks if this container's values matches upto given (requirement) values. So that
        /// this container has at least the amount of requirement values set to upto values.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public bool MatchesUpToValues(RequiredValuesContainer values)
        {
            // An empty requirement set returns true; the first key that fails ends the scan with
            // false.
            foreach (string key in  values.Keys)
            {                
                    if (!MatchesUpTo(key, values[key]))
                        return false;
            }
            return true;
        }

        private bool MatchesUpTo(string key, RequiredValue theirValue)
        {
            // A missing or null entry fails any requirement, even a LessThan one that a zero
            // amount would satisfy.
            if (!ContainsKey(key) || this[key] == null) return false;

            // Each requirement has one operator, so only one clause can apply. Example: a
            // requirement of 10 with GreaterThan passes for a held 10 or 15 and fails for 9; with
            // LessThan it passes for 10 or 3.
            return (theirValue.NeedExact() && theirValue.Amount == this[key].Amount 
                || theirValue.NeedExactOrLess() && theirValue.Amount >= this[key].Amount
                || theirValue.NeedExactOrMore() && theirValue.Amount <= this[key].Amount);
        }
    }
}
