namespace Example
{
    // Scene 2: built in its own issue.
    public static class Scene2
    {
        public static void Build()
        {
        }
    }
}
