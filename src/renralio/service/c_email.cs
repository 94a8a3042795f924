using System.Net.Mail;

namespace renralio.service
{
    /// <summary>
    /// Адрес электронной почты: хранит строку как есть и признак её правильности.
    /// </summary>
    public class c_email
    {
        protected string _address;
        protected bool _valid;

        public c_email() : this(string.Empty)
        {
        }

        public c_email(string address)
        {
            MailAddress parsed;
            _address = address ?? string.Empty;
            _valid = MailAddress.TryCreate(_address, out parsed) && parsed.Address == _address;
        }

        public string address
        {
            get { return _address; }
        }

        public bool is_valid
        {
            get { return _valid; }
        }
    }
}
