/*
 * Tops up hero energy for the current player over a number of elapsed minutes. Regenerate visits
 * the heroes held in each city's primary hero structure, then the deployed hero, and passes each
 * one to the private overload. That overload skips a hero when the maximum-energy stat is missing
 * or the hero is already full. Otherwise it lets Hero.RegenerateEnergy add the energy and clamp
 * it.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Resource;
using System.Collections.Generic;

public class HeroEnergyRegenerator : IResourceGenerator
{
	public HeroEnergyRegenerator()
	{
	}

    public void Init()
    {
        
    }

    public void Regenerate(int numOfMinutes)
    {
        Player player = Player.GetCurrentPlayer();
        List<City> cities = player.GetCities();
        foreach (City city in cities)
        {
            Structure structure = city.GetPrimaryHeroStructure();
            if (structure != null)
            {
                List<Hero> heroes = structure.Heroes;
                foreach (Hero hero in heroes)
                {
                    if (hero != null)
                    {
                        Regenerate(hero, numOfMinutes);
                    }
                }
            }
        }

        Hero deployedHero = player.GetDeployedHero();
        if (deployedHero != null)
        {
            Regenerate(deployedHero, numOfMinutes);
        }
    }

    /// <summary>
    /// Returning when the stat is absent keeps RegenerateEnergy, which reads the same stat, from
    /// running.
    /// </summary>
    private void Regenerate(Hero hero, int numOfMinutes)
    {
        Player player = Player.GetCurrentPlayer();
        Stat maxEnergyStat = player.CalculateStat("hero_max_energy");
        if (maxEnergyStat == null)
        {
            return;
        }
        int maxEnergy = (int)maxEnergyStat.CalculateValue();
        if (hero.Energy >= maxEnergy)
        {
            return;
        }
        hero.RegenerateEnergy(numOfMinutes);
    }

    /// <summary>
    /// Each call counts as one elapsed minute.
    /// </summary>
    public void GenerateResources()
    {
        Regenerate(1);
    }
}
