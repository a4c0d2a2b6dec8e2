// Placeholder: being written.
public static class LoadingScenes
{
    public static void BuildLoading() { }
    public static void BuildLoadingWalk() { }
}
