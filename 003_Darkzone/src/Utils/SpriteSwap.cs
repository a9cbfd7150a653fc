/*
 * Checks whether a set of sprites holds a given sprite, either by reference or by a
 * high-definition texture name. It also puts a new sprite into a plain field, an Image or a
 * SpriteRenderer. Each replacement can log the old and new sprite names through ReplaceLog or
 * ReplaceEditorLog, which print "null" for a missing sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
    /// <summary>
    /// Swaps a standard-definition sprite for its high-definition one (or back) on the objects and
    /// fields that show it.
    /// </summary>
    public static class SpriteSwap
    {
        /// <summary>
        /// Null entries are skipped, so a null checkSprite never matches; with no sprites passed
        /// the result is false.
        /// </summary>
        public static bool HasSprite(Sprite checkSprite, params Sprite[] sprites)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null && sprites[i] == checkSprite)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The high-definition sprite is known by its texture name.
        /// </summary>
        public static bool HasHdSprite(string hdTextureName, params Sprite[] sprites)
        {
            // Names are compared with ordinal, case-sensitive string equality, and the first
            // non-null match ends the search.
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null && sprites[i].name == hdTextureName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This overload always logs, and it writes through ref so the caller's own field ends up
        /// holding the new sprite.
        /// </summary>
        public static void Replace(Sprite sprite, ref Sprite target)
        {
            // The log reads target before the assignment below, so it names the sprite being
            // replaced rather than the new one.
            ReplaceLog(target, sprite);
            target = sprite;
        }

        /// <summary>
        /// Returns false and changes nothing when the Image is missing; a null sprite is still
        /// assigned when the Image exists.
        /// </summary>
        public static bool Replace(Sprite sprite, Image image, bool log)
        {
            if (image == null)
            {
                return false;
            }
            if (log)
            {
                ReplaceLog(image.sprite, sprite);
            }
            image.sprite = sprite;
            return true;
        }

        /// <summary>
        /// Follows the same rule as the Image overload: the result is false only when the renderer
        /// is missing.
        /// </summary>
        public static bool Replace(Sprite sprite, SpriteRenderer spriteRenderer, bool log)
        {
            if (spriteRenderer == null)
            {
                return false;
            }
            if (log)
            {
                ReplaceLog(spriteRenderer.sprite, sprite);
            }
            spriteRenderer.sprite = sprite;
            return true;
        }

        /// <summary>
        /// The swap the editor makes when it switches between the two qualities.
        /// </summary>
        public static void ReplaceEditor(Sprite sprite, ref Sprite target)
        {
            ReplaceEditorLog(target, sprite);
            target = sprite;
        }

        public static void ReplaceLog(Sprite oldSprite, Sprite newSprite)
        {
            LogUtils.Log("SpriteSwap: replacing [" + GetName(oldSprite) + "] with [" + GetName(newSprite) + "]");
        }

        public static void ReplaceEditorLog(Sprite oldSprite, Sprite newSprite)
        {
            LogUtils.Log("SpriteSwap (editor): replacing [" + GetName(oldSprite) + "] with [" + GetName(newSprite) + "]");
        }

        /// <summary>
        /// Keeps a log line readable when either side of a swap is null.
        /// </summary>
        private static string GetName(Sprite sprite)
        {
            return sprite != null ? sprite.name : "null";
        }
    }
}
