/// <summary>
/// Two directions; add is an alias with the same value as up, so the two compare equal.
/// </summary>
public enum moveMode
{
    up,
    down,
    add = up
}
