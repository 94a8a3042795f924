/*
 * Declares the contract a loaded mode must fulfil: branding images, localized texts,
 * recommendations and a shop catalogue. The catalogue is made of companies that hold int-keyed
 * items, and each item refers back to a shop item type. The loader calls init before handing out
 * an instance, so the other members can rely on that setup having succeeded.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using renralio;
using renralio.localization;

namespace mode_controller {
    public interface mode {
        /// <summary>
        /// controller.loadMode calls this right after construction, and returning false makes the
        /// loader discard the instance.
        /// </summary>
        bool init(string path_work, string path_data);
        mode_ui_style get_style();
        void localization(string code);
        ImageSource get_main_icon();
        BitmapImage get_toolbar_logo();
        BitmapImage get_mail_header();
        string main_header();
        string get_recomendation_header();
        string get_recomendation(int index);
        string[][] get_complexes(int index, int value);
        string get_version();
        string[] get_localization();

        bool enable_shop();
        i_culture get_result_culture();
        string get_result_shop_header(int value, int organe, string name);
        string get_result_shop_text(int value, int organe, string name);

        mode_shop_item_type[] get_shop_item_types();
        /// <summary>
        /// Returns an array of int-keyed company dictionaries for the given value, unlike the
        /// single dictionary from get_shop_companyes.
        /// </summary>
        Dictionary<int, mode_shop_company>[] get_shop_organ_companyes(int value);
        Dictionary<int, mode_shop_company> get_shop_companyes();
        string[] get_valid_devices();
        string[] get_unlimited_devices();
        string get_shop_prefix1();
        string get_shop_prefix2();
        string get_shop_header(int organ, int value);
        string get_shop_sen_to_suffix();
        bool show_distr { get; }
        int shop_organ_companyes_col { get; }
    }

    public interface mode_shop_item_type {
        int get_id();
        string get_name();
        BitmapImage get_icon();
    }
    public interface mode_shop_company {
        int get_identifier();
        string get_name();
        string get_web();
        string get_desc();
        BitmapImage get_logo();

        Dictionary<int, mode_shop_item> get_items();
    }
    public interface mode_shop_item {
        int get_identifier();
        string get_name();
        mode_shop_item_type get_type();
    }
}
