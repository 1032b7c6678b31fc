// Stand-in for Unity's UnityEngine.UI: an Image shows a sprite in a colour; a Slider keeps its value
// within its range.
namespace UnityEngine.UI {
    public class Image : Component {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Component {
        public float minValue;
        public float maxValue = 1f;
        private float _value;

        public float value {
            get { return _value; }
            set { _value = Mathf.Clamp(value, minValue, maxValue); }
        }

        public float normalizedValue { get { return maxValue == minValue ? 0f : (_value - minValue) / (maxValue - minValue); } }
    }
}
