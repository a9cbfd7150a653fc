/*
 * Shows badges with the hero's unspent general and monster skill points beside the two skill
 * buttons, refreshed on each Init.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;
using MeltaTro.UI;


public class HeroMainFacilityPanel : MonoBehaviour
{
    public Button heroSkillsButton;

    public GameObject heroSkillsCounter;
    public Text heroSkillsCounterValue;

    public Button invaderSkillsButton;

    public GameObject invaderSkillsCounter;
    public Text invaderSkillsCounterValue;

    private Hero theHero;

    /// <summary>
    /// hero must not be null, because both updates read from it straight away.
    /// </summary>
    public void Init(Hero hero)
    {
        theHero = hero;

        UpdateSkillPoints();
        UpdateMonsterSkillPoints();
    }

    private void UpdateSkillPoints()
    {
        int availablePoints = theHero.GetAvailableGeneralSkillPoints();

        // The badge is visible only for a positive count; at 0 it is hidden and its text is left
        // unchanged.
        heroSkillsCounter.SetActive(availablePoints > 0);

        if(heroSkillsCounter.activeSelf)
        {
            heroSkillsCounterValue.text = availablePoints.ToString();
        }
    }

    private void UpdateMonsterSkillPoints()
    {
        int availablePoints = theHero.GetAvailableMonsterSkillPoints();

        invaderSkillsCounter.SetActive(availablePoints > 0);

        if(invaderSkillsCounter.activeSelf)
        {
            invaderSkillsCounterValue.text = availablePoints.ToString();
        }
    }
}
