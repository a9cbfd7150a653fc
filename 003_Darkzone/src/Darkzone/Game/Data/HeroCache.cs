/*
 * Keeps one flat list of a player's heroes. Attach scans each city's primary hero structure and
 * each march for heroes, then subscribes to the player controller's HeroEvent. From then on,
 * Create and Stationed events add any hero whose unique id is not already listed. Detach clears
 * the list and unsubscribes. The scan in FindHeroes adds heroes without checking for duplicates,
 * so a second Attach without Detach adds every hero again and subscribes twice.
 */
namespace Darkzone.Game.Data
{
    using BelsaNex.ClientUnity.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class HeroCache
    {
        public static readonly StructureType[] HeroStructures = new StructureType[] { StructureType.CommandPost, StructureType.StrategicOutpost, StructureType.HarvestOutpost };
        private List<Hero> heroes;

        public HeroCache()
        {
            this.heroes = new List<Hero>();
        }

        public void Attach(Player player)
        {
            this.FindHeroes(player);
            // The subscription happens after the scan, so events arriving during the scan are not
            // handled.
            player.Controller.HeroEvent += new EventHandler(this.OnHeroEvent);
        }

        public void Detach(Player player)
        {
            this.heroes.Clear();
            // A new delegate for the same method on the same instance matches the one added in
            // Attach, so the unsubscribe removes it.
            player.Controller.HeroEvent -= new EventHandler(this.OnHeroEvent);
        }

        private void FindHeroes(Player player)
        {
            List<City> cities = player.GetCities();
            foreach (City city in cities)
            {
                Structure primaryHeroStructure = city.GetPrimaryHeroStructure();
                if ((primaryHeroStructure != null) && primaryHeroStructure.HasHero())
                {
                    // Every structure maps to the same single list, so structure heroes and march
                    // heroes end up together.
                    List<Hero> applicableList = this.GetApplicableList(primaryHeroStructure);
                    List<Hero> heroes = primaryHeroStructure.Heroes;
                    foreach (Hero item in heroes)
                    {
                        applicableList.Add(item);
                    }
                }
            }
            List<March> marches = player.GetMarches();
            foreach (March march in marches)
            {
                if (march.HasHero())
                {
                    this.heroes.Add(march.Hero);
                }
            }
        }

        private List<Hero> GetApplicableList(Structure structure) => 
            this.heroes;

        public bool HasHero() => 
            (this.heroes.Count > 0);

        public Hero GetHero() => 
            ((this.heroes.Count > 0) ? this.heroes[0] : null);

        /// <summary>
        /// This is a linear search. Heroes without a unique id are skipped, and null is returned
        /// when nothing matches.
        /// </summary>
        public Hero GetHero(long heroId)
        {
            for (int i = 0; i < this.heroes.Count; i++)
            {
                Hero hero = this.heroes[i];
                if (hero.UniqueIdObject.HasUniqueId() && (hero.UniqueIdObject.GetUniqueId() == heroId))
                {
                    return hero;
                }
            }
            return null;
        }

        public List<Hero> GetHeroes() => 
            this.heroes;

        /// <summary>
        /// The match is by unique id only, so a hero without an id is never found.
        /// </summary>
        private bool Contains(List<Hero> heroList, Hero hero)
        {
            if ((hero == null) || (heroList == null))
            {
                LogUtils.LogError("Invalid parameters");
                return false;
            }
            for (int i = 0; i < heroList.Count; i++)
            {
                Hero other = heroList[i];
                if (other.UniqueIdObject.HasUniqueId() && (hero.UniqueIdObject.HasUniqueId() && (other.UniqueIdObject.GetUniqueId() == hero.UniqueIdObject.GetUniqueId())))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Arguments that are not HeroEventArgs are ignored, as are all event types other than
        /// Create and Stationed, such as LevelUp. Nothing in this class ever removes a hero.
        /// </summary>
        private void OnHeroEvent(object sender, EventArgs e)
        {
            HeroEventArgs args = e as HeroEventArgs;
            if (args != null)
            {
                Hero hero = args.Hero;
                if (((args.EventType == HeroEventArgs.HeroEventType.Create) || (args.EventType == HeroEventArgs.HeroEventType.Stationed)) && !this.Contains(this.heroes, hero))
                {
                    this.heroes.Add(hero);
                }
            }
        }
    }
}
