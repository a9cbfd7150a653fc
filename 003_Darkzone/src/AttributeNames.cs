/*
 * Maps each AttributeNameTypes value to a localization key and returns that key's text in the
 * current language. The constructor fills the map once per instance. Get looks the value up and
 * passes the key to LanguageContext. A value with no entry in the map yields null and no language
 * lookup is made.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using System.Collections.Generic;
using UnityEngine;

public class AttributeNames
{
    /// <summary>
    /// Each constant's value is the key handed to LanguageContext, and the Translate attribute
    /// beside it holds a readable label for that key.
    /// </summary>
    [Translate("Attack")]
    public const string attack = "attribute_attack";

    [Translate("Invader Attack")]
    public const string monsterAttack = "attribute_monster_attack";

    [Translate("Defense")]
    public const string defense = "attribute_defense";

    [Translate("Health")]
    public const string health = "attribute_health";

    [Translate("Speed")]
    public const string speed = "attribute_speed";

    [Translate("Load")]
    public const string load = "attribute_load";

    /// <summary>
    /// Each instance builds its own map. Dictionary.Add throws on a repeated key, so mapping one
    /// enum value twice would make construction fail.
    /// </summary>
    Dictionary<AttributeNameTypes, string> playerAttributesNameMap = new Dictionary<AttributeNameTypes, string>();

    public AttributeNames()
    {
        playerAttributesNameMap.Add(AttributeNameTypes.Attack, attack);
        playerAttributesNameMap.Add(AttributeNameTypes.MonsterAttack, monsterAttack);
        playerAttributesNameMap.Add(AttributeNameTypes.Defense, defense);
        playerAttributesNameMap.Add(AttributeNameTypes.Health, health);
        playerAttributesNameMap.Add(AttributeNameTypes.Speed, speed);
        playerAttributesNameMap.Add(AttributeNameTypes.Load, load);

    }

    public string Get(AttributeNameTypes attributeNameTypes)
    {
        return GetTagFromMap(attributeNameTypes, playerAttributesNameMap);
    }

    private string GetTagFromMap(AttributeNameTypes attributeNameTypes, Dictionary<AttributeNameTypes, string> dictionary)
    {
        // TryGetValue leaves tag null when the value is not mapped, and the null check below
        // depends on that.
        string tag = null;
        dictionary.TryGetValue(attributeNameTypes, out tag);

        if (tag != null)
        {
            return LanguageContext.GetScriptLanguageEntry(tag);
        }

        return null;
    }

}
