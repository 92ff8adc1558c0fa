namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// Float User Limits Parameter.
    /// </summary>
    public class SerendipityCommandFloatUserLimits : ISerendipityCommandUserLimits
    {
        private float maximum;
        private float minimum;

        /// <summary>
        /// As with the integer limits, the first argument becomes Minimum and the second Maximum.
        /// </summary>
        public SerendipityCommandFloatUserLimits(float min, float max)
        {
            minimum = min;
            maximum = max;
        }

        public object Minimum
        {
            get { return minimum; }
        }

        public object Maximum
        {
            get { return maximum; }
        }

        public ISerendipityCommandUserLimits Copy()
        {
            return new SerendipityCommandFloatUserLimits(minimum, maximum);
        }
    }
}
