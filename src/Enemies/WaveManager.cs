using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.IO;
using Microsoft.Xna.Framework.Content;

namespace Every_Other_Shooter
{
    // Data class that holds a list of enemies and the 
    // time to wait before they are deployed
    public class EnemyWrapper
    {
        public List<Enemy> enemies;
        public int triggerTime;

        public EnemyWrapper()
        {
            enemies = new List<Enemy>();
        }
    }
    
    /// <summary>
    /// Releases queued waves in first-in, first-out order. A wave goes out when a queued timer
    /// fires, or earlier once the field is empty and no smart bomb timer is running.
    /// </summary>
    public class WaveManager
    {
        public Queue<EnemyWrapper> enemyQueue;

        private EnemyList enemyList;
        private TimerCollection timers = new TimerCollection();

        private GameEngine gameReference;

        /// <summary>
        /// Constructor for enemy spawning system on each level
        /// </summary>
        /// <param name="enemyList">List of current enemies to spawn new one if enemyList.Count == 0</param>
        public WaveManager(EnemyList enemyList, GameEngine gameReference)
        {
            enemyQueue = new Queue<EnemyWrapper>();
            this.enemyList = enemyList;
            this.gameReference = gameReference;

        }

        public void Update(GameTime gameTime)
        {
            timers.Update(gameTime);

            // An empty field pulls the next wave in at once, but only while the player's
            // smartBombTimer is zero.
            if (enemyList.Count == 0 
				&& gameReference.level.player.smartBombTimer == 0)
            {
                DeployEnemy();
            }
        }

        /// <summary>
        /// Add a wave to the queue
        /// </summary>
        public void QueueEnemy(EnemyWrapper enemyWrapper)
        {
            enemyQueue.Enqueue(enemyWrapper);

            // The timer deploys whichever wave is at the front of the queue when it fires, not
            // necessarily this one. A triggerTime of zero or less throws here, after the wave has
            // already been enqueued.
            timers.Create(enemyWrapper.triggerTime, false, (timer) =>
                {
                    DeployEnemy();
                });
        }

        private void DeployEnemy()
        {
            // With an empty queue nothing happens, so leftover timers and repeated empty-field
            // checks do nothing.
            if (enemyQueue.Count > 0)
            {
                //grab wave
                EnemyWrapper newWave = enemyQueue.Dequeue();
                //iterate enemies
                foreach (Enemy enemy in newWave.enemies)
                {
                    // The spot is chosen using this enemy's own bounding box size.
                    enemy.pos = gameReference.level.RandomPlacement(enemy.boundingBox.Width, enemy.boundingBox.Height);
                    enemyList.Add(enemy);

                    enemy.Materialize();

                    // One cue plays per enemy, so a wave of five plays it five times.
                    if (gameReference.level.slowDownActive)
                    {
                        GameEngine.soundBank.PlayCue("SlowMaterialize");
                    }
                    else
                    {
                        GameEngine.soundBank.PlayCue("Materialize");
                    }
                }
            }
        }
    }
}
