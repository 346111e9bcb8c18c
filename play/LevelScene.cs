// Scene01 ... Scene08: one builder and a wave table per scene.
public static class LevelScene
{
    public static void Build(int number) { }
}
