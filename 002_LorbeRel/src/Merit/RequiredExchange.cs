namespace LorbeRel.Merit
{
    /// <summary>
    /// Pay takes the amount on transition; Have only checks it.
    /// </summary>
    public enum RequiredExchange { Pay, Have }
    public enum RequiredOperator { LessThan, GreaterThan, Equals }
}
