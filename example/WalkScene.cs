// Placeholder: being written.
public static class WalkScene
{
    public static void Build() { }
}
