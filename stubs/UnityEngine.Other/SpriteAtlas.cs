// Stands in for UnityEngine.U2D.SpriteAtlas: art is not shipped, so each asked-for sprite is a placeholder named after it.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
