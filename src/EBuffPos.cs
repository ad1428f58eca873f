/// <summary>
/// Named index constants for the user's buff array; GOMU selects its first slot.
/// </summary>
public class EBuffPos {
    public const int GOMU = 0;
    public const int MAX = 1;
}
