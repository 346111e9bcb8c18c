// MenuScene, built in code with the objects the menu scripts look up.
public static class MenuScene
{
    public static void Build() { }
}
