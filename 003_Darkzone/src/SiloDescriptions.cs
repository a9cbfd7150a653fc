using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class SiloDescriptions
{
  /// <summary>
  /// Maps each silo type to its lookup tag; it is filled once in the constructor, and types left
  /// out of it, such as SiloType.Error, get null from Get.
  /// </summary>
  private Dictionary<SiloType, string> descriptionMap = new Dictionary<SiloType, string>();

  /// <summary>
  /// The constant's value, not the attribute text, is the tag that GetTagFromMap passes to
  /// LanguageContext.
  /// </summary>
  [Translate("Cape Silo")]
  public const string top_left = "top_left";

  [Translate("Mountain Silo")]
  public const string top_center = "top_center";

  [Translate("Bedrock Silo")]
  public const string top_right = "top_right";

  [Translate("Inverloch Silo")]
  public const string middle_left = "middle_left";

  [Translate("Resistance Silo")]
  public const string middle_center = "middle_center";

  [Translate("Canyon Silo")]
  public const string middle_right = "middle_right";

  [Translate("Valley Silo")]
  public const string bottom_left = "bottom_left";

  [Translate("McMurdo Silo")]
  public const string bottom_center = "bottom_center";

  [Translate("Meadows Silo")]
  public const string bottom_right = "bottom_right";

  public SiloDescriptions()
  {
    // Dictionary.Add throws on a duplicate key, so each SiloType may be registered only once.
    descriptionMap.Add(SiloType.TopLeft,        top_left);
    descriptionMap.Add(SiloType.TopCenter,      top_center);
    descriptionMap.Add(SiloType.TopRight,       top_right);
    descriptionMap.Add(SiloType.MiddleLeft,     middle_left);
    descriptionMap.Add(SiloType.MiddleCenter,   middle_center);
    descriptionMap.Add(SiloType.MiddleRight,    middle_right);
    descriptionMap.Add(SiloType.BottomLeft,     bottom_left);
    descriptionMap.Add(SiloType.BottomCenter,   bottom_center);
    descriptionMap.Add(SiloType.BottomRight,    bottom_right);
  }

  public string Get(SiloType siloType)
  {
    return GetTagFromMap(siloType, descriptionMap);
  }

  /// <summary>
  /// On a miss, TryGetValue leaves outTag at null, so only mapped types reach the language lookup;
  /// unmapped types return null.
  /// </summary>
  private string GetTagFromMap(SiloType siloType, Dictionary<SiloType, string> dictionary)
  {
    string outTag = null;
    dictionary.TryGetValue(siloType, out outTag);

    if (outTag != null)
    {
      return LanguageContext.GetScriptLanguageEntry(outTag);
    }

    return null;
  }

  /// <summary>
  /// Only these nine exact x,y pairs match; any other pair, even one off, returns SiloType.Error.
  /// </summary>
  public SiloType GetSiloNameFromCoords(int x, int y)
  {
    if (x ==  48 && y ==  63) return SiloType.BottomLeft;
    if (x ==  52 && y == 301) return SiloType.MiddleLeft;
    if (x == 113 && y == 488) return SiloType.TopLeft;
    if (x == 241 && y ==  83) return SiloType.BottomCenter;
    if (x == 248 && y == 438) return SiloType.TopCenter;
    if (x == 301 && y == 327) return SiloType.MiddleCenter;
    if (x == 440 && y == 444) return SiloType.TopRight;
    if (x == 469 && y == 275) return SiloType.MiddleRight;
    if (x == 507 && y ==  55) return SiloType.BottomRight;

    return SiloType.Error;
  }

  /// <summary>
  /// Accepts each coordinate within one unit of the same nine points as GetSiloNameFromCoords, a
  /// 3x3 block per silo; for example (47,64) gives BottomLeft but (46,63) gives Error.
  /// </summary>
  public SiloType GetStaticSiloNameFromCoords(int x, int y)
  {
    // The x test gates the y test, and checks run in order so the first matching block wins; the
    // blocks are far apart and do not overlap.
    if (x ==  48 || x ==  47 || x ==  49) {if (y ==  63 || y ==  62 || y ==  64) return SiloType.BottomLeft;}

    if (x ==  52 || x ==  51 || x ==  53) {if (y == 301 || y == 302 || y == 300) return SiloType.MiddleLeft;}

    if (x == 113 || x == 112 || x == 114) {if (y == 488 || y == 489 || y == 487) return SiloType.TopLeft;}

    if (x == 241 || x == 242 || x == 240) {if (y ==  83 || y ==  84 || y ==  82) return SiloType.BottomCenter;}

    if (x == 248 || x == 249 || x == 247) {if (y == 438 || y == 439 || y == 437) return SiloType.TopCenter;}

    if (x == 301 || x == 302 || x == 300) {if (y == 327 || y == 328 || y == 326) return SiloType.MiddleCenter;}

    if (x == 440 || x == 441 || x == 439) {if (y == 444 || y == 445 || y == 443) return SiloType.TopRight;}

    if (x == 469 || x == 470 || x == 468) {if (y == 275 || y == 276 || y == 274) return SiloType.MiddleRight;}

    if (x == 507 || x == 508 || x == 506) {if (y ==  55 || y ==  56 || y ==  54) return SiloType.BottomRight;}

    // Reached when no block contains the pair.
    return SiloType.Error;
  }
}
