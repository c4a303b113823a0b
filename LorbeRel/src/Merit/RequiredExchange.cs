namespace LorbeRel.Merit
{
    /// <summary>
    /// Pay takes the amount on transition; Have only checks it. Pearls is paying with pearls, the
    /// same as Pay; SumAll, OnePiece and None name how a reward counts and are never paid.
    /// </summary>
    public enum RequiredExchange { Pay, Have, SumAll, OnePiece, None, Pearls = Pay }
    public enum RequiredOperator { LessThan, GreaterThan, Equals }
}
