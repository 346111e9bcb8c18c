/// <summary>
/// Contract for objects that can receive nuke damage through ApplyNukeDamage.
/// </summary>
public interface INukable
{
    void ApplyNukeDamage();
}
