/// <summary>
/// Adds nothing to ShootBullets, so it fires exactly like it.
/// </summary>
public class ShootBullets5 : ShootBullets
{
}
