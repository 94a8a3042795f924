namespace brilarex.software
{
    /// <summary>
    /// Класс нозологии, представленный в UI при нажатии на кнопки Lung, Bones и т.д.
    /// </summary>
    public class c_nosology_view_result
    {
        // идентификтаор
        protected object _tag;
        // название нозологии
        protected string _name;
        // результат интерпретации
        protected c_nosology_result _result;
        // код результата, применяется для корректного отрисовывания графана
        protected int _code;

        public object tag
        {
            get { return _tag; }
        }

        public string name
        {
            get { return _name; }
        }

        /// <summary>
        /// code is kept separately from the codes inside result.
        /// </summary>
        public int code
        {
            get { return _code; }
        }

        public c_nosology_result result
        {
            get { return _result; }
        }

        /// <summary>
        /// Stores all four arguments as given, null included, and none can change afterwards. tag
        /// is kept as an opaque object and only handed back.
        /// </summary>
        public c_nosology_view_result(object tag, string name, c_nosology_result result, int code)
        {
            _tag = tag;
            _name = name;
            _result = result;
            _code = code;
        }
    }
}
