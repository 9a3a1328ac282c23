#region File Description
//-----------------------------------------------------------------------------
// EnemyList.cs
// 
// 
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// Holds the live enemies and drives them each frame. Update runs every enemy and then disposes
    /// and removes any marked for deletion. Draw renders them in list order.
    /// </summary>
    public class EnemyList : List<Enemy>
    {
        #region Update and Draw

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Update(gameTime);
                if (this[i].markedForDeletion)
                {
                    this[i].Dispose();
                    this.RemoveAt(i);
                    // Steps back so the enemy shifted into slot i is not skipped. Removing at
                    // index 2 moves the enemy at 3 down to 2, and i-- followed by i++ revisits 2.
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

        #endregion
    }
}
