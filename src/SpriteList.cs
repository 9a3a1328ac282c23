/*
 * Holds sprites and updates and draws them in list order. After each update it prunes any sprite
 * marked for deletion, or whose current animation has finished with KillOnComplete set.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class SpriteList : List<Sprite>
    {
        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Update(gameTime);

                // Sprites without animations are removed only through markedForDeletion.
                if (this[i].Animations.Keys.Count > 0)
                {
                    if ((this[i].markedForDeletion ||
                        (this[i].Animations[this[i].CurrentAnimation].AnimationComplete &&
                        (this[i].Animations[this[i].CurrentAnimation].KillOnComplete))))
                    {
                        this.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the sprite that slid into slot i from
                        // being skipped.
                        i--;
                    }
                }
                else
                {
                    if (this[i].markedForDeletion)
                    {
                        this.RemoveAt(i);
                        i--;
                    }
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
