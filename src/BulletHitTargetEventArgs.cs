using System;

/// <summary>
/// Tells that a bullet has reached its target and dealt the damage of its shot.
/// </summary>
public sealed class BulletHitTargetEventArgs : EventArgs
{
    public BulletHitTargetEventArgs(Bullet bullet)
    {
        Bullet = bullet;
    }

    /// <summary>
    /// The bullet that hit.
    /// </summary>
    public Bullet Bullet { get; private set; }
}
