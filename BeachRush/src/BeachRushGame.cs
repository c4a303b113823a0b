/*
 * Drives the game's per-frame cycle: Bootstrap must run first with BeachRush-specific parameters,
 * then each Update forwards the shared values container to the base game, to the view mediator
 * when one is registered, to the game state only while a level runs, and to the player's reward
 * systems on every frame.
 */
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Root;

namespace BeachRush
{
    public class BeachRushGame : GameBase
    {
        public override void Bootstrap(BootstrapParameters pars)
        {
            // The cast throws if the parameters are not BRBootstrapParameters.
            Bootstrapper.Initialize((BRBootstrapParameters)pars);
            Bootstrapped = true;
        }

        public override void Update(ValuesContainer values)
        {
            base.Update(values);
            ViewMediator v = GetViewMediator();
            if (v != null)
            {
                v.Update(values);
            }

            BRGameState gameState = IocContainer.GetStatic<BRGameState>();

            if (gameState.GameRunning)
            {
                gameState.Update(values);
            }
            
            IocContainer.GetStatic<IPlayer>().Update(values);

        }

        public ViewMediator GetViewMediator()
        {
            ViewMediator viewMediator =
                IocContainer.GetStatic<ViewMediator>();
            return viewMediator;
        }

        public void StartLevel(int p)
        {

            IocContainer.GetStatic<BRGameState>().StartLevel(p);
        }
    }
}
