namespace Example
{
    // Scene 1: built in its own issue.
    public static class Scene1
    {
        public static void Build()
        {
        }
    }
}
