namespace PELMEDEX
{
    /// <summary>A function without arguments returning TResult.</summary>
    public delegate TResult Function<TResult>();
}
