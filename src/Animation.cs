/*
 * Slices a horizontal sprite strip into equal-width frame rectangles and steps through them on a
 * timer. Callers build an Animation from the strip's size and frame count, set FramesPerSecond and
 * AnimationType, call Update once per tick and read CurrentFrame for the source rectangle to draw.
 * One-shot types raise AnimationComplete when they run out, and Reset rewinds playback.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Animation
    {

        #region Enumerators

        /// <summary>
        /// Animation direction
        /// </summary>
        public enum animationDirection
        {
            FORWARD,
            BACKWARD
        }

        /// <summary>
        /// Animation type
        /// </summary>
        public enum animationType
        {
            FORWARD_REPEAT,
            FORWARD_ONCE,
            BACKWARD_REPEAT,
            BACKWARD_ONCE,
            PING_PONG_ONCE,
            PING_PONG_REPEAT,
            FORWARD_REPEAT_DELAY,
            BACKWARD_REPEAT_DELAY
        }

        #endregion

        #region Variables

        /// <summary>
        /// One source rectangle per frame, left to right across the strip.
        /// </summary>
        public Rectangle[] frames = null;
        /// <summary>
        /// Seconds since the last frame change; zeroed on each change, so time past frameLength is
        /// dropped, not carried over.
        /// </summary>
        float timer = 0f;

        float frameLength = 0.2f;

        public bool AnimationComplete = false;
        public bool KillOnComplete = false;
        /// <summary>
        /// Must stay within 0 to frames.Length - 1, or CurrentFrame throws an index error.
        /// </summary>
        public int currentFrame = 0;
        public int frameWidth;

        public animationType AnimationType = animationType.FORWARD_REPEAT;
        public animationDirection AnimationDirection = animationDirection.FORWARD;

        float animationDelay = 0f;
        #endregion

        /// <summary>
        /// Property to return the current frame rectangle
        /// </summary>
        public Rectangle CurrentFrame
        {
            get
            {
                return frames[currentFrame];
            }
        }

        /// <summary>
        /// Property to get or set the animation delay
        /// </summary>
        public float AnimationDelay
        {
            get
            {
                return animationDelay;
            }
            set
            {
                animationDelay = value;
            }
        }

        /// <summary>
        /// Allows access to the frame length
        /// </summary>
        public int FramesPerSecond
        {
            get
            {
                // Truncates toward zero, so a frame length of 0.3 s reads back as 3.
                return (int)(1.0f / frameLength);
            }
            set
            {
                frameLength = 1.0f / value;
            }
        }

        /// <summary>
        /// Frames are equal slices by integer division: width 840 with 7 frames gives 120-pixel
        /// frames at x = xOffset + 0, 120, ..., 720. Leftover pixels are ignored, and numFrames
        /// must be above zero.
        /// </summary>
        public Animation(int width, int height, int numFrames, int xOffset, int yOffset)
        {
            frames = new Rectangle[numFrames];
            frameWidth = width / numFrames;

            for (int i = 0; i < numFrames; i++)
            {
                frames[i] = new Rectangle(xOffset + (frameWidth * i), yOffset, frameWidth, height);
            }
        }

        public void Update(GameTime gameTime)
        {
            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (timer >= frameLength)
            {
                timer = 0.0f;

                switch (AnimationType)
                {
                    // The last frame stays up for one more frame length before AnimationComplete
                    // is raised. After that the frame no longer changes.
                    case animationType.FORWARD_ONCE:
                        if (!AnimationComplete)
                        {
                            if (currentFrame + 1 < frames.Length)
                                currentFrame++;
                            else
                                AnimationComplete = true;
                        }
                        break;
                    // With 3 frames this plays 0, 1, 2, clamps the step to 3 back to 2 and turns
                    // around, then 1, 0. Reaching 0 ends it, so the last frame shows for two frame
                    // lengths.
                    case animationType.PING_PONG_ONCE:
                        if (!AnimationComplete)
                        {
                            if (AnimationDirection == animationDirection.BACKWARD)
                            {
                                currentFrame--;
                            }
                            else
                            {
                                currentFrame++;
                            }

                            if ((currentFrame + 1 > frames.Length) && (AnimationDirection == animationDirection.FORWARD))
                            {
                                currentFrame = frames.Length - 1;
                                AnimationDirection = animationDirection.BACKWARD;
                            }

                            if ((currentFrame - 1 < 0) && (AnimationDirection == animationDirection.BACKWARD))
                            {
                                currentFrame = 0;
                                AnimationComplete = true;
                            }
                        }
                        break;
                    case animationType.FORWARD_REPEAT:
                    // Every type without its own case wraps forward, including the backward, delay
                    // and repeating ping-pong types. With 7 frames, frame 6 steps to 0.
                    default:
                        currentFrame = (currentFrame + 1) % frames.Length;
                        break;
                }
            }
        }

        /// <summary>
        /// Resets the animation back to the beginning
        /// </summary>
        public void Reset()
        {
            // Frame length, type and delay are kept, so a finished one-shot can be replayed.
            currentFrame = 0;
            timer = 0f;
            AnimationComplete = false;
            AnimationDirection = animationDirection.FORWARD;
        }
    }
}
