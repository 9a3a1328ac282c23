/*
 * Updates and draws a list of ZoomSprite objects in list order, removing any that mark themselves
 * for deletion during their own update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class ZoomSpriteList : List<ZoomSprite>
    {
        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Update(gameTime);
                if (this[i].markedForDeletion)
                {
                    this.RemoveAt(i);
                    // Steps back so the element shifted into slot i is not skipped.
                    i--;
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Draw(spriteBatch);
            }
        }
    }
}
