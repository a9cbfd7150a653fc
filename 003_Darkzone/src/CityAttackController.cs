using UnityEngine;

/// <summary>
/// Raises the alarm in the player's base when it is attacked: the warning lights go to danger and
/// the attack warnings sound.
/// </summary>
public class CityAttackController : MonoBehaviour
{
    public float dangerTime = 30f;

    public void StartAttack()
    {
        if (WarningLightController.instance != null)
        {
            WarningLightController.instance.SetDanger(dangerTime);
        }
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlayPAFacilityUnderAttackVoiceFX();
            SoundManager.instance.PlayAttackWarningSFX();
        }
    }

    /// <summary>
    /// Null when no game scene is loaded.
    /// </summary>
    public static CityAttackController GetCityAttackController()
    {
        MeltaTro.Scene.GameScene scene = MeltaTro.Scene.GameScene.Get();
        return scene != null ? scene.cityAttackController : null;
    }
}
