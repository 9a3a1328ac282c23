/*
 * An enemy that explodes as soon as any side of its bounding box crosses the game bounds. It then
 * queues the same shockwave sprite, sound, screen quake and rumble as the mortar, but spawns no
 * shrapnel. Draw keeps a six-slot ring buffer of past positions and paints each slot in a fixed
 * smoke or flame colour.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Rocket : Enemy
    {
        // Track the positions for the trailing effect
        private Vector2[] previousPos = new Vector2[6];
        /// <summary>
        /// Slot that the next Draw overwrites; it cycles from 0 to 5.
        /// </summary>
        private int posCounter;
        private Level levelReference;
        //colour minicycler
        private Color smoke3 = new Color(192, 192, 192);
        private Color smoke2 = new Color(128, 128, 128);
        private Color smoke1 = new Color(64, 64, 64);
        private Color flame3 = new Color(231, 47, 39);
        private Color flame2 = new Color(238, 113, 25);
        private Color flame1 = new Color(255, 200, 8);

        public Rocket(Texture2D texture, Rectangle frameRect,
            Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale,
            float? rot, float? rotVel, float? depth, Color? colour,
            SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, Level levelReference)
            : base(texture, frameRect, pivot, pos, vel, scale,
                    rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, false, true)
        {
            if (hitPoints != null)
                this.HitPoints = hitPoints;
            else
                this.HitPoints = 1;
            MaxSpeed = 0.1f;
            this.levelReference = levelReference;
            Immune = false;
            this.currentState = State.CHASING;
            this.Type = "Rocket";
            // the trail starts where the rocket does
            for (int i = 0; i < previousPos.Length; i++)
                previousPos[i] = this.pos;
        }

        public override void Update(GameTime gameTime)
        {
            // The comparisons are strict, so a rocket that only touches an edge survives. Crossing
            // an edge detonates it, and there is no bounce.
            if (pos.X - boundingBox.Width / 2 < GameEngine.gameBounds.Left ||
                pos.X + boundingBox.Width / 2 > GameEngine.gameBounds.Right ||
                pos.Y - boundingBox.Height / 2 < GameEngine.gameBounds.Top ||
                pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom)
            {
                // The detonation matches the mortar's, except that no shrapnel is spawned.
                markedForDeletion = true;
                Sprite newExplosion = new Sprite(levelReference.gameEngine.shockWaveSheet, new Rectangle(0, 0, 120, 120),
                        new Vector2(60, 60), pos, null, null, null, null, 0, Color.White, new SpriteEffects());
                Animation explosionAnimation = new Animation(levelReference.gameEngine.shockWaveSheet.Width,
                        levelReference.gameEngine.shockWaveSheet.Height, 7, 0, 0);
                explosionAnimation.FramesPerSecond = 15;
                explosionAnimation.AnimationType = Animation.animationType.FORWARD_ONCE;
                explosionAnimation.KillOnComplete = true;
                newExplosion.Animations.Add(0, explosionAnimation);
                newExplosion.CurrentAnimation = 0;
                levelReference.explosions.Add(newExplosion);
                GameEngine.soundBank.PlayCue("MineExplosion");
                levelReference.screenQuakeTimer = 20;
                levelReference.player.GamepadRumble(0.55f, 0.35f);
            }
            // The base update still runs on the frame the rocket is flagged for deletion.
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // As with the mortar, the trail advances once per Draw call, not once per Update.
            previousPos[posCounter] = pos;
            
            posCounter++;
            if (posCounter > 5)
                posCounter = 0;

            // Slots 0 to 2 use the smoke shades from dark to light, and slots 3 to 5 use the flame
            // shades from yellow to red. The newest position moves through the slots, so each
            // trail position takes every colour in turn, which makes the colours cycle.
            spriteBatch.Draw(texture, previousPos[0], null, smoke1,
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[1], null, smoke2,
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[2], null, smoke3,
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[3], null, flame1,
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[4], null, flame2,
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[5], null, flame3,
                rot, pivot, scale, spriteFlip, 1f);
            // The live sprite takes its colour from ColorCycler.RGB and is drawn at depth 0 with
            // its position truncated to whole pixels.
            spriteBatch.Draw(texture, new Vector2((int)pos.X, (int)pos.Y), null,
                ColorCycler.RGB, rot, pivot, scale, spriteFlip, 0f);
        }
    }
}
