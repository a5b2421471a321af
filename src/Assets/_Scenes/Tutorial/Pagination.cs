/// <summary>
/// Indices into the pagination icon sprites: unselect is 0 and select is 1.
/// </summary>
public enum Pagination
{
    unselect,
    select
}
