/*
 * Enemy drawn with a trail. Each Draw call stores the current position in an eight-slot ring
 * buffer, draws all eight stored positions in a blue pulse, then draws the live sprite on top.
 * Movement is left to the base Enemy update, which Update only forwards to.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Every_Other_Shooter
{
    public class Electron : Enemy
    {
        /// <summary>
        /// Ring buffer of the last eight drawn positions. posCounter is the slot the next Draw
        /// writes, and it wraps from 7 back to 0.
        /// </summary>
        private Vector2[] previousPos = new Vector2[8];
        private int posCounter;

        public Electron(Texture2D texture, Rectangle frameRect,
            Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel,
            float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, false, true)
        {
            // A null hitPoints falls back to one hit. MaxSpeed and the CHASING state are fixed
            // here for every Electron.
            if (hitPoints.HasValue)
            {
                HitPoints = hitPoints;
            }
            else { HitPoints = 1; }
            MaxSpeed = 2f;
            Immune = false;
            currentState = Enemy.State.CHASING;
            Type = "Electron";
            // the trail starts where the electron does
            for (int i = 0; i < previousPos.Length; i++) { previousPos[i] = this.pos; }
        }


        //Seeking math
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The trail advances once per Draw, not per Update, so it spans eight drawn frames.
            // The slot just written holds the current position, so one trail copy always sits
            // under the live sprite. For example, after the first draw posCounter is 1 and
            // previousPos[0] equals pos.
            previousPos[posCounter] = pos;
            posCounter++;
            if (posCounter > 7) { posCounter = 0; }

            spriteBatch.Draw(texture, previousPos[0], null, ColorCycler.BluePulse, rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[1], null, ColorCycler.BluePulse, rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[2], null, ColorCycler.BluePulse, rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[3], null, ColorCycler.BluePulse, rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[4], null, ColorCycler.BluePulse, rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[5], null, ColorCycler.BluePulse, rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[6], null, ColorCycler.BluePulse, rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[7], null, ColorCycler.BluePulse, rot, pivot, scale, spriteFlip, depth);
            // The live sprite is drawn last, in its own colour, after the eight trail copies.
            spriteBatch.Draw(texture, pos, null, ColorCycler.WilliamsUltra, rot, pivot, scale, spriteFlip, depth);
        }
    }
}
