namespace SpriteAnimations
{
    /// <summary>
    /// One run through the frames name_0, name_1, … at fps frames a second.
    /// </summary>
    public class SpriteAnimation
    {
        private readonly string _name;
        private readonly bool _loop;
        private readonly int _fps;
        private readonly int _frameCount;
        private float _time;

        public SpriteAnimation(string name, bool loop, int fps, int frameCount)
        {
            _name = name;
            _loop = loop;
            _fps = fps;
            _frameCount = frameCount;
            isPlaying = true;
        }

        /// <summary>
        /// False once a run without loop has shown its last frame for its time.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Moves on by the seconds given and returns the name of the frame to show.
        /// </summary>
        public string Step(float seconds)
        {
            _time += seconds;
            var frame = (int)(_time * _fps);
            if (_loop)
            {
                frame %= _frameCount;
            }
            else if (frame >= _frameCount)
            {
                frame = _frameCount - 1;
                isPlaying = false;
            }
            return _name + "_" + frame;
        }
    }
}
