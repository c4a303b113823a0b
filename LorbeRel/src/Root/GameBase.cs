/*
 * Serves as the base for a game object. Subclasses implement Bootstrap and set the protected
 * Bootstrapped flag, and Update throws until that flag is set, so overrides should call
 * base.Update first. Saving and loading use the IGameSaver registered in IocContainer under that
 * interface's type name.
 */
using System;
using LorbeRel.Merit;
using LorbeRel.Grip;
using LorbeRel.Industry;

namespace LorbeRel.Root
{
    public abstract class GameBase
    {
        protected bool Bootstrapped { get; set; }

        public GameBase()
        {
        }

        public virtual void Update(ValuesContainer values)
        {
            if (!Bootstrapped)
            {
                throw new Exception("Not bootstrapped. Call Bootstrap(..) first.");
            }
        }

        public virtual void SaveGame()
        {
            IocContainer.GetStatic<IGameSaver>().Save();
        }

        public virtual object LoadGame()
        {
            return IocContainer.GetStatic<IGameSaver>().Load();
        }

        public abstract void Bootstrap(BootstrapParameters pars);
    }
}
