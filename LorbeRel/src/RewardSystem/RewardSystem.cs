/*
 * Holds RewardFSMs keyed by their reward's name and updates them as one container. Being
 * progressable itself, it reports the merged dependencies of its members so it can sit inside
 * another container.
 */
using System.Collections.Generic;
using LorbeRel.Merit;
using LorbeRel.Progress;
using LorbeRel.Util;
using RewardFSM = LorbeRel.RewardSystem.RewardFSM;

namespace LorbeRel.RewardSystem
{
	public class RewardSystem : StateMachineContainer , IProgressable
	{
		public RewardSystem(ValuesContainer parentValues) : base(parentValues)
		{

		}

		public void AddRewardFSM(List<RewardFSM> fsms)
		{
			foreach (RewardFSM fsm in fsms)
			{
				this.AddRewardFSM(fsm);
			}
		}

		public void AddRewardFSM(RewardFSM fsm)
		{
			// Dictionary.Add throws on a second FSM with the same reward name.
			this.Add(fsm._Reward.Name, fsm);
		}

		public void AddRewardFSM(bool withUserInteraction, RequiredExchange exchange, Reward reward)
		{
			RewardFSM fsm = new RewardFSM(withUserInteraction, exchange, reward);

			this.AddRewardFSM(fsm);
		}

		private List<string> dependencies;

		/// <summary>
		/// Built once from the members present at first read; FSMs added afterwards are not
		/// included in the cached list.
		/// </summary>
		public List<string> Dependencies
		{
			get
			{
				if (this.dependencies == null)
				{
					dependencies = new List<string>();
					foreach (IProgressable progressable in this.Values)
					{
						dependencies.AddDistinctRange(progressable.Dependencies);
					}
				}
				return this.dependencies;
			}
		}
	}
}
