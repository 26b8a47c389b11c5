/// <summary>
/// Shared constant string; MONEY_NAME includes a leading space.
/// </summary>
public static class Globals {
    public const string MONEY_NAME = " tuil";
}
