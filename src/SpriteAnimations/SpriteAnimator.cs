using UnityEngine;

namespace SpriteAnimations
{
    /// <summary>
    /// Plays frame animations on its sprite by switching the sprite name.
    /// </summary>
    public class SpriteAnimator : MonoBehaviour
    {
        public UISprite Sprite;

        public SpriteAnimation SpriteAnimation { get; private set; }

        private string _frame;

        /// <summary>
        /// Plays name_0, name_1, … as far as the sprite's atlas holds them (one frame without an
        /// atlas).
        /// </summary>
        public void PlayAnimation(string name, bool loop, int fps)
        {
            var frameCount = 1;
            if (Sprite.atlas != null)
            {
                while (Sprite.atlas.GetSprite(name + "_" + frameCount) != null)
                {
                    frameCount++;
                }
            }
            SpriteAnimation = new SpriteAnimation(name, loop, fps, frameCount);
            _frame = SpriteAnimation.Step(0f);
            Sprite.spriteName = _frame;
        }

        void Update()
        {
            if (SpriteAnimation == null || !SpriteAnimation.isPlaying)
            {
                return;
            }
            // The name is set only when the frame changes, so a name set from outside stays
            // until then.
            var frame = SpriteAnimation.Step(Time.deltaTime);
            if (frame != _frame)
            {
                _frame = frame;
                Sprite.spriteName = frame;
            }
        }
    }
}
