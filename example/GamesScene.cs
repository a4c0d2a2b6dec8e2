// Placeholder: being written.
public static class GamesScene
{
    public static void Build() { }
}
