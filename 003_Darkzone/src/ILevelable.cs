/*
 * Levelled object: reads current, next, maximum or indexed levels, and changes the level.
 */
using BelsaNex.ClientUnity.Data.Interfaces;

public interface ILevelable
{
    int GetLevel();
    int GetMaxLevel();
    ILevel GetLevelAt(int index);
    ILevel GetCurrentLevel();
    ILevel GetNextLevel();
    void LevelUp();
	void SetLevel( int level );
}
