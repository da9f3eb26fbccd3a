/// <summary>
/// A projectile prefab's shot: it flies straight at its target and hits it on arrival.
/// </summary>
public class Projectile_Simple : AProjectile
{
}
