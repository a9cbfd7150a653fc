using UnityEngine;
using UnityEngine.UI;
using System;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;

/// <summary>
/// City panel that also shows the owner's title with its name colour and medal icon.
/// </summary>
public class TileInfoPanelCityTitle : TileInfoPanelCity {
    
    public Image medalIcon;
    public Text titleName;


    // Set the description
    public override void SetCity(RealmCity realmCity, int x, int y) {
        if (realmCity == null) {
            return;
        }
        
        // The base call fills the city fields first; title fields are cleared and only filled when
        // the owner has a title.
        base.SetCity(realmCity, x, y);
        titleName.text = "";
        medalIcon.enabled = false;
        
        Player player = realmCity.player;
        if (player == null) {
            return;
        }
        
        Title title = player.Title;
        if (title == null) {
            return;
        }
        
        medalIcon.enabled = true;
        // first value should be the positive or negative stat (our design is only to have 1 stat)
        bool isBuff = (title.stats [0].Modifier >= 0);
        
        // text
        titleName.text = LanguageContext.GetServerLanguageEntry(title.Name);
        // the defender title is special, treated differently
        if (title.Subtype.Equals("realm_leader")) {
            titleName.color = TextUtils.orangeColor;
            medalIcon.sprite = ResourceManager.GetTitleSpriteResource("icon_title_defender");
        } else {
            // color
            titleName.color = isBuff ? TextUtils.friendlyColor : TextUtils.enemyColor;
            // icon
            medalIcon.sprite = isBuff ? ResourceManager.GetTitleSpriteResource("icon_title_buff") : ResourceManager.GetTitleSpriteResource("icon_title_debuff");
        }
    }
}
