/*
 * Maps alliance settings and alliance statuses to localization keys and returns their translated
 * text through two Get overloads. The constructor fills one dictionary per enum. Each Get forwards
 * to the matching GetTagFromMap overload, which looks the key up and passes it to
 * GetScriptLanguageEntry, returning null when the enum value has no entry.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class AllianceDescriptions {

    [Translate("Status", false)]
    public const string alliance_setting_status = "alliance_setting_status";
    [Translate("Icon", false)]
    public const string alliance_setting_icon = "alliance_setting_icon";
    [Translate("Description", false)]
    public const string alliance_setting_description = "alliance_setting_description";
    [Translate("Bulletin", false)]
    public const string alliance_setting_motd = "alliance_setting_motd";

    [Translate("Closed", false)]
    public const string alliance_status_closed = "alliance_status_closed";
    [Translate("Invite Only", false)]
    public const string alliance_status_invite_only = "alliance_status_invite_only";
    [Translate("Open", false)]
    public const string alliance_status_open = "alliance_status_open";

    /// <summary>
    /// Filled once in the constructor and only read afterward; keys are enum values and values are
    /// the const keys above.
    /// </summary>
    Dictionary<AllianceSetting, string> allianceSettingDescriptionMap = new Dictionary<AllianceSetting, string>();
    Dictionary<AllianceStatus, string> allianceStatusDescriptionMap = new Dictionary<AllianceStatus, string>();

    public AllianceDescriptions() {
        // Dictionary.Add throws ArgumentException on a duplicate key, so listing one setting or
        // status twice makes construction fail.
        allianceSettingDescriptionMap.Add(AllianceSetting.Status, alliance_setting_status);
        allianceSettingDescriptionMap.Add(AllianceSetting.Icon, alliance_setting_icon);
        allianceSettingDescriptionMap.Add(AllianceSetting.Description, alliance_setting_description);
        allianceSettingDescriptionMap.Add(AllianceSetting.Motd, alliance_setting_motd);

        allianceStatusDescriptionMap.Add(AllianceStatus.Closed, alliance_status_closed);
        allianceStatusDescriptionMap.Add(AllianceStatus.InviteOnly, alliance_status_invite_only);
        allianceStatusDescriptionMap.Add(AllianceStatus.Open, alliance_status_open);
    }

    public string Get(AllianceSetting allianceSetting) {
        return GetTagFromMap(allianceSetting, allianceSettingDescriptionMap);
    }

    /// <summary>
    /// TryGetValue leaves tag null when the key is missing, so an unmapped setting returns null
    /// instead of throwing; Status, for example, yields GetScriptLanguageEntry applied to
    /// "alliance_setting_status".
    /// </summary>
    string GetTagFromMap (AllianceSetting allianceSetting, Dictionary<AllianceSetting, string> dictionary) {
        string tag = null;
        dictionary.TryGetValue(allianceSetting, out tag);
        if (tag != null) {
            return tag.GetScriptLanguageEntry();
        }
        return null;
    }

    public string Get(AllianceStatus allianceStatus) {
        return GetTagFromMap(allianceStatus, allianceStatusDescriptionMap);
    }

    /// <summary>
    /// Same lookup as the setting overload, typed for statuses: InviteOnly resolves to
    /// "alliance_status_invite_only" before translation, and an unmapped status gives null.
    /// </summary>
    string GetTagFromMap(AllianceStatus allianceStatus, Dictionary<AllianceStatus, string> dictionary) {
        string tag = null;
        dictionary.TryGetValue(allianceStatus, out tag);
        if (tag != null) {
            return tag.GetScriptLanguageEntry();
        }
        return null;
    }
}
