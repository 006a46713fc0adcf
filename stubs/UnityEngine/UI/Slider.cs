// Stand-in for UnityEngine.UI.Slider: a value kept within its range (whole numbers when asked); a change calls onValueChanged.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] bool m_WholeNumbers;
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; this.value = m_Value; } }
        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                v = m_WholeNumbers ? Mathf.Round(v) : v;
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>Called with the new value whenever it changes, as the engine's slider does.</summary>
        public SliderEvent onValueChanged = new SliderEvent();
        public class SliderEvent : Events.UnityEvent<float> { }
    }
}
