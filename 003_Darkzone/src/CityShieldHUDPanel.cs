/*
 * Shows shieldContainer only while the current player's home city has a shield. It starts hidden,
 * is checked once in Start and is rechecked on Shield-type city buff events. Because the handler
 * is added in Start and removed in OnDestroy, it keeps running while the panel is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using MeltaTro.Data;
using MeltaTro.Utils;
using MeltaTro.Scene;

public class CityShieldHUDPanel : MonoBehaviour {
    public GameObject shieldContainer;
  
    public void Start () {
        shieldContainer.SetActive(false);
        
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            // This handler is added on start and removed on destroy.
            playerEvents.CityBuffEvent += this.OnCityBuffEvent;
        }
        RefreshHUD();
    }
    
    private void OnCityBuffEvent(object sender, System.EventArgs e)
    {
        CityBuffEventArgs cityBuffEvent = (CityBuffEventArgs) e;
        // Other buff types leave the container untouched.
        if (cityBuffEvent.CityBuffType == CityBuffType.Shield)
        {
            RefreshHUD();
        }
    }
    
    private void RefreshHUD()
    {
        Player player = Player.GetCurrentPlayer();
        City city = player.GetHome();
        shieldContainer.SetActive(city.HasShield());
    }

    public void OnDestroy()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.CityBuffEvent -= this.OnCityBuffEvent;
        }
    }
}
