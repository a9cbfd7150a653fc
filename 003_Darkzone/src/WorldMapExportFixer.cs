/*
 * Runs once on Awake. It reads the WorldMapFix text resource as a column count, a row count and
 * columns × rows tile values, one per line, and writes the same layout to WorldMapFixed.txt under
 * Application.persistentDataPath.
 */
using System.IO;
using UnityEngine;
using BelsaNex.ClientUnity.Common;

[System.Obsolete("Do we still need this?")]
public class WorldMapExportFixer : MonoBehaviour {

    public void Awake()
    {
        TextAsset worldMap = Resources.Load<TextAsset>("WorldMapFix");
        FastStringReader reader = new FastStringReader(worldMap.text);
        int columns = int.Parse(reader.ReadLine());
        int rows = int.Parse(reader.ReadLine());
        int[] tiles = new int[columns * rows];
        for (int i = 0; i < tiles.GetLength(0); i++)
        {
            tiles[i] = int.Parse(reader.ReadLine());
        }

        using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/WorldMapFixed.txt"))
        {
            writer.WriteLine(columns);
            writer.WriteLine(rows);
            foreach(int tile in tiles)
            {
                // Each tile value is lowered by one, e.g. 5 is written as 4; the two header counts
                // are copied unchanged.
                writer.WriteLine(tile -1);
            }
        }

        Debug.Log("Saved to : " + Application.persistentDataPath);
    }
}
