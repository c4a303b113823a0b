/*
 * Updates a named set of progressables together. Each receives the given and parent values
 * filtered to its Dependencies, with the locals of the given values laid over them last.
 */
using System.Collections.Generic;
using LorbeRel.Merit;

namespace LorbeRel.Progress
{
	public class StateMachineContainer : Dictionary<string, IProgressable>
	{
		private ValuesContainer _parentValues;

		public StateMachineContainer(ValuesContainer parentValues = null) : base()
		{
			this._parentValues = parentValues;
		}

		public void Update(ValuesContainer values)
		{
			// Locals are copied once and overwrite dependency values for every member, so they win
			// over parent values.
			ValuesContainer locals = values.CopyLocals();

			foreach (IProgressable progressable in this.Values)
			{
				var subValues = values.GetMany(progressable.Dependencies);
				if (this._parentValues != null)
				{
					subValues.AddValues(this._parentValues.GetMany(progressable.Dependencies));
				}

				//apply global values
				subValues.AddOrOverwriteValues(locals);

				progressable.Update(subValues);
			}
		}
	}
}
