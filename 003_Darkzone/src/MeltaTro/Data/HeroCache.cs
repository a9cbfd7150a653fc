/*
 * Keeps a list of the current player's heroes. The list is filled once from cities and marches and
 * then grown by hero events. Attach collects the heroes in each city's primary hero structure and
 * on each march, then subscribes OnHeroEvent; Detach empties the list and unsubscribes. A
 * Recruited or Stationed event adds a hero unless one with the same unique id is already listed.
 * GetHero() returns whichever hero was added first.
 */
using BelsaNex.ClientUnity.Data;
using System;
using System.Collections.Generic;

namespace MeltaTro.Data
{
    public class HeroCache
    {
        public static readonly StructureType[] HeroStructures =
        {
            StructureType.CommandPost,
            StructureType.StrategicOutpost,
            StructureType.HarvestOutpost
        };

        private List<Hero> heroes;

        public HeroCache()
        {
            heroes = new List<Hero>();
        }

        /// <summary>
        /// The list is not cleared here, only in Detach, so heroes found earlier stay alongside the
        /// newly found ones.
        /// </summary>
        public void Attach(Player player)
        {
            FindHeroes(player);
            PlayerEvents.Get().HeroEvent += OnHeroEvent;
        }

        public void Detach(Player player)
        {
            heroes.Clear();
            PlayerEvents.Get().HeroEvent -= OnHeroEvent;
        }

        private void FindHeroes(Player player)
        {
            List<City> cities = player.GetCities();
            foreach (City city in cities)
            {
                Structure structure = city.GetPrimaryHeroStructure();
                // Structures that report no hero are skipped.
                if (structure != null && structure.HasHero())
                {
                    List<Hero> applicableList = GetApplicableList(structure);
                    List<Hero> destructorHeroes = structure.Heroes;
                    foreach (Hero destructorHero in destructorHeroes)
                    {
                        applicableList.Add(destructorHero);
                    }
                }
            }

            List<March> marches = player.GetMarches();
            foreach (March march in marches)
            {
                // March heroes are added without a duplicate check.
                if (march.HasHero())
                {
                    heroes.Add(march.Hero);
                }
            }
        }

        /// <summary>
        /// Every structure maps to the one shared list, so all found heroes end up in heroes.
        /// </summary>
        private List<Hero> GetApplicableList(Structure structure)
        {
            return heroes;
        }

        public bool HasHero()
        {
            return heroes.Count > 0;
        }

        public Hero GetHero()
        {
            return heroes.Count > 0 ? heroes[0] : null;
        }

        /// <summary>
        /// Heroes without a unique id are passed over, so they can't be found by id.
        /// </summary>
        public Hero GetHero(long heroId)
        {
            for (int i = 0; i < heroes.Count; i++)
            {
                Hero hero = heroes[i];
                if (hero.UniqueIdObject.HasUniqueId() && hero.UniqueIdObject.GetUniqueId() == heroId)
                {
                    return hero;
                }
            }
            return null;
        }

        public List<Hero> GetHeroes()
        {
            return heroes;
        }

        /// <summary>
        /// Matching is by unique id only. A hero without one never matches, so OnHeroEvent adds it
        /// again on each qualifying event.
        /// </summary>
        private bool Contains(List<Hero> heroList, Hero hero)
        {
            if (hero == null || heroList == null)
            {
                LogUtils.LogError("Invalid parameters");
                return false;
            }

            for (int i = 0; i < heroList.Count; i++)
            {
                Hero test = heroList[i];
                if (test.UniqueIdObject.HasUniqueId() && hero.UniqueIdObject.HasUniqueId() &&
                    test.UniqueIdObject.GetUniqueId() == hero.UniqueIdObject.GetUniqueId())
                {
                    return true;
                }
            }
            return false;
        }

        private void OnHeroEvent(object sender, EventArgs e)
        {
            HeroEventArgs heroEventArgs = e as HeroEventArgs;
            // Only the Recruited and Stationed events change the cache; removals are not handled here.
            if (heroEventArgs == null) { return; }

            Hero hero = heroEventArgs.Hero;
            if (heroEventArgs.EventType == HeroEventArgs.HeroEventType.Recruited ||
                heroEventArgs.EventType == HeroEventArgs.HeroEventType.Stationed)
            {
                if (!Contains(heroes, hero))
                {
                    heroes.Add(hero);
                }
            }
        }
    }
}
