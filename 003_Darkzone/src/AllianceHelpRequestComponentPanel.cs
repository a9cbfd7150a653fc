/*
 * Fills one row of the alliance help list from a help request. It shows the requester's name, a
 * localized description chosen by the request subtype, and a slider and label of helpers against
 * the request limit. SetHelp stores the request so the owning list can later match rows to
 * requests with IsSameRequest. SetPlayerName must run before SetDescription, because the hospital
 * text reuses the name already written to the row.
 */
using MeltaTro.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;


public class AllianceHelpRequestComponentPanel : MonoBehaviour
{       
    public Text playerNameText;
    public Text descriptionText;
    public Text helpProgressText;
    public Slider helpProgressSlider;
    public Button helpButton;

    /// <summary>
    /// Set by SetHelp and compared in IsSameRequest. It stays null until SetHelp is called.
    /// </summary>
    private AllianceHelpRequest request;
    
    /// <summary>
    /// These are localization keys; the attribute text shows each format, with {0} and {1} filled
    /// by string.Format below.
    /// </summary>
    [Translate("Help {0}")]
    public const string allianceHelpRequestDescription = "alliance_help_request_description";
    [Translate("Help {0} Level {1}")]
    public const string allianceHelpRequestDescriptionLevel = "alliance_help_request_description_with_level";
    [Translate("Help {0} Heal Units")]
    public const string allianceHelpHealRequestDescription = "alliance_help_heal_request_description";
    [Translate("{0}/{1}")]
    public const string allianceHelpProgressLabel = "alliance_help_progress_label";

    public void SetHelp(Alliance alliance, AllianceHelpRequest request)
    {
        this.request = request;
        // Name first: the hospital case of SetDescription reads playerNameText.text.
        SetPlayerName(alliance, request);
        SetDescription(request);
        SetSlider(request);
    }

    private void SetPlayerName(Alliance alliance, AllianceHelpRequest request)
    {
        // Member names come from the alliance container looked up by the alliance's unique id.
        AllianceContainer allianceContainer = AllianceUtils.GetAllianceContainer(alliance.UID.GetUniqueId());
        List<Player> members = allianceContainer.LookupMembers();
        // If no member matches the request's player id, the id's string form is shown instead.
        var member = members.Find(player => player.UniqueId == request.Player);
        if (member != null)
        {
            playerNameText.text = member.Name;
        }
        else
        {
            playerNameText.text = request.Player.ToString();
        }
    }

    private void SetDescription(AllianceHelpRequest request)
    {
        // Any other subtype leaves descriptionText as it was.
        switch (request.Subtype)
        {
            case "research":
                ResearchMold mold = MoldManager.Get().GetMold<ResearchMold>(request.TargetSubtype);
                string description = LanguageContext.GetServerLanguageEntry(mold.name);
                // Research with more than one level includes the level, such as "Help X Level 3";
                // single-level research shows only the name.
                if(mold.levels.Length > 1){
                    descriptionText.text = string.Format(LanguageContext.GetScriptLanguageEntry(allianceHelpRequestDescriptionLevel), description, request.Level);
                }
                else{
                    descriptionText.text = string.Format(LanguageContext.GetScriptLanguageEntry(allianceHelpRequestDescription), description);
                }
                break;

            case "structure":
                description = LanguageContext.GetServerLanguageEntry(MoldManager.Get().GetMold<StructureMold>(request.TargetSubtype).name);
                // Structure requests always use the level format.
                descriptionText.text = string.Format(LanguageContext.GetScriptLanguageEntry(allianceHelpRequestDescriptionLevel), description, request.Level);
                break;

            case "hospital":
                descriptionText.text = string.Format(LanguageContext.GetScriptLanguageEntry(allianceHelpHealRequestDescription), playerNameText.text);
                break;
        }
    }

    private void SetSlider(AllianceHelpRequest request)
    {
        helpProgressSlider.value = request.helpers.Count;
        int maxLimit = request.Limit;
        helpProgressSlider.maxValue = maxLimit;
        // Example: 3 helpers and a limit of 5 show "3/5" with the default format.
        helpProgressText.text = string.Format(LanguageContext.GetScriptLanguageEntry(allianceHelpProgressLabel), request.helpers.Count, maxLimit);
    }
    
    public bool IsSameRequest(AllianceHelpRequest request)
    {
        // Uses == against the request stored by SetHelp, so before SetHelp it is true only for a
        // null argument.
        return this.request == request;
    }
}
