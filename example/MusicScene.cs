// Placeholder: being written.
public static class MusicScene
{
    public static void Build() { }
}
