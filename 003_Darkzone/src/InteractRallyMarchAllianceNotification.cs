/*
 * Parses the same rally notification as its base, whose constructor runs first in full. This
 * constructor then rebuilds the combat result and replaces the hero and unit lists with fresh
 * ones, filled by a second pass over the keys that matches the base pass.
 */
using BelsaNex.ClientFramework.Lang;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;


public class InteractRallyMarchAllianceNotification : InteractRallyAllianceNotification
{
    public InteractRallyMarchAllianceNotification( Notification notification ) : base( notification )
    {
        // Recomputed from the same object as in the base constructor, overwriting that result.
        combatResult = CombatResult.ParseNotification( this );
        // Fresh lists are assigned before the loop, so the items the base added are discarded;
        // without this, each hero and unit would appear twice.
        rescuedHeroes = new System.Collections.Generic.List<MarchHero>( 0 );
        units = new System.Collections.Generic.List<Unit>( 1 );
        int count = notification.Count();
        for( int i = 0; i < count; i++ )
        {
            string key = notification[i];
            string value = notification[key];
            if( key.StartsWithFast( "rescued_hero_name_" ) )
            {
                long heroUid = long.Parse( key.Substring( "rescued_hero_name_".Length ) );
                MarchHero hero = new MarchHero(
                        heroUid,
                        ParseString( "rescued_hero_name_" + heroUid ),
                        ParseLong( "rescued_hero_xp_" + heroUid ),
                        ParseInt( "rescued_hero_icon_" + heroUid ),
                        ParseLong( "rescued_hero_owner_uid_" + heroUid ),
                        ParseString( "rescued_hero_owner_name_" + heroUid ) );
                rescuedHeroes.Add( hero );
            }
            else if( key.StartsWithFast( "unit_" ) && !key.StartsWithFast( "unit_type_" ) )
            {
                string uid_and_state = key.Substring( "unit_".Length );
                Unit u = Unit.Create( uid_and_state, ownerUid, long.Parse( value ) );
                units.Add( u );
            }
        }
    }
}
