using System.Windows.Media;

namespace brilarex.software
{
    /// <summary>
    /// Класс, представляющие результаты интерпретации, отображаемые при выборе multishape-орагна и полосок в нижней части UI
    /// </summary>
    public class c_single_result
    {
        // цвета выражение интерпретация для орагна
        public static readonly Color[] cv_cols =
        {
            Color.FromArgb(0x0, 0x0, 0x0, 0x0), Color.FromRgb(0xFF, 0x3E, 0x00), Color.FromRgb(0xE2, 0x7E, 0x4C),
            Color.FromRgb(0xF7, 0xE7, 0x54),
            Color.FromRgb(0x88, 0xE2, 0x4C), Color.FromRgb(0x6B, 0xC4, 0x30), Color.FromRgb(0xFF, 0xFF, 0xFF)
        };

        // цвета выражение интерпретация для полосок
        public static readonly Color[] cv_cols_sem =
        {
            Color.FromArgb(0x0, 0x0, 0x0, 0x0), Color.FromRgb(0xFF, 0x00, 0x00), Color.FromRgb(0xFF, 0x80, 0x00),
            Color.FromRgb(0xFF, 0xFF, 0x00),
            Color.FromRgb(0x00, 0xFF, 0x00), Color.FromRgb(0x0, 0xBF, 0x00), Color.FromRgb(0xFF, 0xFF, 0xFF)
        };

        // интерпретация для полоски или орагна 
        protected string _value;
        // цвет интерпретации
        protected Brush _color;
        // код цвета
        protected int _code;

        public string value
        {
            get { return _value; }
        }

        public int code
        {
            get { return _code; }
        }

        public Brush color
        {
            get { return _color; }
        }

        /// <summary>
        /// Nothing here ties code to color, so the caller must pass matching values. In both colour
        /// tables, entry 0 is fully transparent and entry 6 is white.
        /// </summary>
        public c_single_result(string value, Color color, int code)
        {
            _code = code;
            _value = value;
            _color = new SolidColorBrush(color);
            // A frozen brush is read-only, so it can be shared across threads and by every element
            // bound to it. Setting its Color afterwards throws.
            _color.Freeze();
        }
    }
}
