// Stand-in for the optional "mode" branding plug-in (mode.dll), outside code that cannot be had: it brands
// the program and gives it device keys, recommendations and a shop. Everything comes from the catalogue
// path_data/mode.xml (sample: stubs/mode/mode.xml); without that file init returns false and the program
// runs without a mode. Texts may come once per language (attribute lang, chosen by localization(code)).
// Images are files named in the catalogue, beside it, loaded only when asked for (WPF types).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using mode_controller;
using renralio.localization;

namespace mode {
    public class mode : mode_controller.mode {
        private const int cv_organs = 22;   // organ positions 0..21 of the program's results
        private XElement _root;
        private string _path_data;
        private string _code;

        public bool init(string path_work, string path_data) {
            string file = Path.Combine(path_data, "mode.xml");
            if (!File.Exists(file)) return false;
            _root = XDocument.Load(file).Root;
            _path_data = path_data;
            return true;
        }
        public mode_ui_style get_style() { return null; }
        public void localization(string code) { _code = code; }
        public ImageSource get_main_icon() { return image(_root, "icon"); }
        public BitmapImage get_toolbar_logo() { return image(_root, "logo"); }
        public BitmapImage get_mail_header() { return image(_root, "mail_header"); }
        public string main_header() { return text(_root, "header"); }
        public string get_recomendation_header() { return text(_root, "recomendation_header"); }
        public string get_recomendation(int index) { return text(organ(index), "recomendation"); }
        public string[][] get_complexes(int index, int value) {
            XElement o = organ(index);
            if (o == null) return null;
            return o.Elements("complex").Where(c => has(c, "values", value))
                .Select(c => new string[] { c.Value, (string)c.Attribute("url") ?? "" }).ToArray();
        }
        public string get_version() { return (string)_root.Attribute("version"); }
        public string[] get_localization() { return list((string)_root.Element("languages")); }

        public bool enable_shop() { return (bool?)_root.Attribute("shop") ?? false; }
        public i_culture get_result_culture() { return null; }
        public string get_result_shop_header(int value, int organe, string name) { return format("result_shop_header", value, organe, name); }
        public string get_result_shop_text(int value, int organe, string name) { return format("result_shop_text", value, organe, name); }

        public mode_shop_item_type[] get_shop_item_types() {
            return _root.Elements("type").Select(t => new shop_item_type(this, t)).ToArray();
        }
        public Dictionary<int, mode_shop_company>[] get_shop_organ_companyes(int value) {
            if (!_root.Elements("company").Any(c => has(c, "values", value))) return null;
            Dictionary<int, mode_shop_company>[] organs = new Dictionary<int, mode_shop_company>[cv_organs];
            for (int i = 0; i < cv_organs; i++)
                organs[i] = companyes(c => has(c, "organs", i) && has(c, "values", value));
            return organs;
        }
        public Dictionary<int, mode_shop_company> get_shop_companyes() { return companyes(c => true); }
        public string[] get_valid_devices() { return list((string)_root.Element("valid")); }
        public string[] get_unlimited_devices() { return list((string)_root.Element("unlimited")); }
        public string get_shop_prefix1() { return text(_root, "shop_prefix1"); }
        public string get_shop_prefix2() { return text(_root, "shop_prefix2"); }
        public string get_shop_header(int organ, int value) { return format("shop_header", organ, value); }
        public string get_shop_sen_to_suffix() { return text(_root, "shop_send_to_suffix"); }
        public bool show_distr { get { return (bool?)_root.Attribute("distr") ?? false; } }
        public int shop_organ_companyes_col { get { return (int?)_root.Attribute("columns") ?? 1; } }

        // The element `name` of `parent` in the current language, else the first one.
        internal string text(XElement parent, string name) {
            if (parent == null) return null;
            XElement e = parent.Elements(name).FirstOrDefault(t => (string)t.Attribute("lang") == _code) ?? parent.Element(name);
            return e == null ? null : e.Value;
        }
        internal BitmapImage image(XElement e, string attribute) {
            string file = (string)e.Attribute(attribute);
            if (file == null || !File.Exists(Path.Combine(_path_data, file))) return null;
            return new BitmapImage(new Uri(Path.GetFullPath(Path.Combine(_path_data, file))));
        }
        internal mode_shop_item_type item_type(int id) {
            XElement t = _root.Elements("type").FirstOrDefault(e => (int)e.Attribute("id") == id);
            return t == null ? null : new shop_item_type(this, t);
        }
        private XElement organ(int index) {
            return _root.Elements("organ").FirstOrDefault(o => (int)o.Attribute("index") == index);
        }
        private Dictionary<int, mode_shop_company> companyes(Func<XElement, bool> filter) {
            return _root.Elements("company").Where(filter).ToDictionary(c => (int)c.Attribute("id"), c => (mode_shop_company)new shop_company(this, c));
        }
        private string format(string name, params object[] args) {
            string t = text(_root, name);
            return t == null ? null : string.Format(t, args);
        }
        private static string[] list(string s) {
            return s == null ? null : s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }
        private static bool has(XElement e, string attribute, int value) {
            string[] l = list((string)e.Attribute(attribute));
            return l != null && l.Contains(value.ToString());
        }
    }

    public class shop_item_type : mode_shop_item_type {
        private readonly mode _mode;
        private readonly XElement _e;
        public shop_item_type(mode mode, XElement e) { _mode = mode; _e = e; }
        public int get_id() { return (int)_e.Attribute("id"); }
        public string get_name() { return (string)_e.Attribute("name"); }
        public BitmapImage get_icon() { return _mode.image(_e, "icon"); }
    }

    public class shop_company : mode_shop_company {
        private readonly mode _mode;
        private readonly XElement _e;
        public shop_company(mode mode, XElement e) { _mode = mode; _e = e; }
        public int get_identifier() { return (int)_e.Attribute("id"); }
        public string get_name() { return (string)_e.Attribute("name"); }
        public string get_web() { return (string)_e.Attribute("web"); }
        public string get_desc() { return _mode.text(_e, "desc"); }
        public BitmapImage get_logo() { return _mode.image(_e, "logo"); }
        public Dictionary<int, mode_shop_item> get_items() {
            return _e.Elements("item").ToDictionary(i => (int)i.Attribute("id"), i => (mode_shop_item)new shop_item(_mode, i));
        }
    }

    public class shop_item : mode_shop_item {
        private readonly mode _mode;
        private readonly XElement _e;
        public shop_item(mode mode, XElement e) { _mode = mode; _e = e; }
        public int get_identifier() { return (int)_e.Attribute("id"); }
        public string get_name() { return (string)_e.Attribute("name"); }
        public mode_shop_item_type get_type() { return _mode.item_type((int)_e.Attribute("type")); }
    }
}
