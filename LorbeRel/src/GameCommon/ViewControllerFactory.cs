using LorbeRel.Industry;


namespace LorbeRel.GameCommon
{
    /// <summary>
    /// A Factory to produce console view controllers. This feature is not used yet,
    /// as there is no need for more then one view controller atm.
    /// </summary>
    public class ViewControllerFactory : Factory
    {
        public override object Get(string name)
        {
            // The registry is ignored, and each call returns a new controller with no view and no
            // model.
            return new ViewController(name, null, null);
        }
    }
}
