// Stand-in for the engine's sprite atlas (UnityEngine.U2D): it holds the sprites given to it and
// finds them by name; nothing is packed.
using System.Linq;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        Sprite[] sprites;

        public SpriteAtlas(params Sprite[] sprites)
        {
            this.sprites = sprites;
        }

        /// <summary>
        /// The sprite of that name, null when none.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            return sprites.FirstOrDefault(sprite => sprite.name == name);
        }
    }
}
