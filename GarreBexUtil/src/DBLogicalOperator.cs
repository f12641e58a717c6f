namespace GarreBex.Util
{
    /// <summary>
    /// Operator that joins the conditions of a filter made by <see cref="Database"/>.
    /// The business layer spells the members in lower case (or), the program in Pascal case (And);
    /// both spellings name the same two operators.
    /// </summary>
    public enum DBLogicalOperator
    {
        or = 0,
        and = 1,
        Or = or,
        And = and
    }
}
