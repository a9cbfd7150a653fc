/*
 * Shard mine marker that skips ResourceIndicator's icon and mesh selection and sets only the
 * location, position and level. Its ether and glow particle systems stop and play along with the
 * base Hide and Show.
 */
using MeltaTro.Data;
using UnityEngine;

public class ShardMineIndicator : ResourceIndicator
{
    public ParticleSystem particleSystemEther;
    public ParticleSystem particleSystemGlow;

    public override void SetLocation(Location location)
    {
        this.location = location;
        SetPosition(location.X, location.Y);
        
        levelText.text = location.Level.ToString();
    }

    protected override void Hide()
    {
        base.Hide();
        particleSystemEther.Stop();
        particleSystemGlow.Stop();
    }

    protected override void Show()
    {
        base.Show();
        particleSystemEther.Play();
        particleSystemGlow.Play();
    }
}
