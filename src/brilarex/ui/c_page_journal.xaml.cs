/*
 * Lists the archive entries as journal item controls in reverse archive order and handles each
 * item's delete and view actions. update_list rebuilds the list on activation, keeping one control
 * per archive item across refreshes so existing controls are reused. A delete first opens a yes/no
 * message page, which later reactivates this page with its result; on_activate recognises that
 * result by the confirmation id and then deletes the item saved in _last_tag. A view opens the
 * home page with the item's archive index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using renralio.localization;
using renralio.ui;
using brilarex.program;

namespace brilarex.ui
{
    public partial class c_page_journal : UserControl, i_page
    {
        protected readonly c_app _app = c_app.application;
        protected object                        _tag            = null;
        protected i_culture                     _culture        = null;
        /// <summary>
        /// Maps each archive item to its control so update_list can reuse controls; it is rebuilt
        /// on each refresh and then holds only items still in the archive.
        /// </summary>
        protected Dictionary<c_archive_item,c_journal_item>    _d_items;
        /// <summary>
        /// Controls in display order, which is the reverse of the archive order.
        /// </summary>
        protected List<c_journal_item>          _a_items;
        /// <summary>
        /// Archive item of the last clicked action, kept so measure_delete can act on it once the
        /// confirmation page returns.
        /// </summary>
        protected object                        _last_tag;

        protected readonly string               cv_confirmation_delete = "confirmation_delete";

        public c_page_journal()
        {
            InitializeComponent();
            _d_items = new Dictionary<c_archive_item, c_journal_item>();
            _a_items = new List<c_journal_item>();
            _last_tag = null;
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        public void on_activate(i_page_param param)
        {
            if (param is c_page_message.c_return_params)
            {
                c_page_message.c_return_params   ret_param = param as c_page_message.c_return_params;
                // A return from the delete confirmation is consumed here: only a "yes" result
                // deletes, and the list is not rebuilt either way.
                if (cv_confirmation_delete == ret_param.prev_param.id as string)
                {
                    if (c_page_message.cv_button_yes == ret_param.result as string) measure_delete();
                    return;
                }
            }

            update_list();
        }

        public void on_deactivate()
        {
        }

        public object tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        protected void update_list()
        {
            if (_app.states.profiles.current == null || _app.states.archive == null) return;

            // The list is cleared and refilled below, so the scroll position is saved here and
            // restored at the end.
            double  offset  = _scroll.VerticalOffset;

            _a_items.Clear();

            for (int i = 0, e = _app.states.archive.count; i < e; ++i)
            {   
                // Walks the archive backwards: with count 3, i = 0, 1, 2 reads items 2, 1, 0.
                c_archive_item  item    = _app.states.archive[e - i - 1];
                c_journal_item  jitem   = null;

                // A reused control gets only its comment refreshed; its header time is kept.
                if (_d_items.ContainsKey(item))
                {
                    jitem               = _d_items[item];
                    jitem.comment       = item.comment;
                    _a_items.Add(jitem);
                }
                else
                {
                    jitem               = new c_journal_item();
                    jitem.tag           = item;
                    jitem.header        = item.time.ToString("g");
                    jitem.comment       = item.comment;
                    jitem.on_action    += on_item_action;

                    _a_items.Add(jitem);
                }
            }

            _d_items.Clear();
            _list.Children.Clear();

            foreach (c_journal_item jitem in _a_items)
            {
                // An archive item that appears twice makes Dictionary.Add throw ArgumentException.
                _d_items.Add((c_archive_item)jitem.tag, jitem);
                _list.Children.Add(jitem);
            }

            _scroll.ScrollToVerticalOffset(offset);
        }

        protected void on_item_action(object sender, c_journal_item.c_event_args args)
        {
            _last_tag   = args.tag;

            switch (args.action)
            {
                case c_journal_item.e_event_action.delete:
                    c_page_message.modal_yesno(_app, cv_confirmation_delete, null, _app.culture.localize_uid("message_confirmation_measure_delete"), this);
                    break;
                case c_journal_item.e_event_action.view:
                    {
                        // Turns the display position back into an archive index: with 3 items,
                        // display position 0 gives 3 - 0 - 1 = 2.
                        int     iter    = _a_items.Count - _a_items.IndexOf(_d_items[(c_archive_item)_last_tag]) - 1;

                        _app.main_window.page_change(c_main_window.cv_page_name_home, new c_page_home.c_show_measure_param(iter, this));
                    }
                    break;
            }
        }

        private void measure_delete()
        {
            c_archive       archive = _app.states.archive;
            c_archive_item  item    = null;

            if (_last_tag != null)   item    = _last_tag as c_archive_item;

            // The item is removed from the three view collections only when archive.delete reports
            // success, so the display stays in step with the archive.
            if (item != null && archive.delete(item, _app.states.get_archive_item_filename(item.id), _app.states.get_archive_item_suffix()))
            {
                archive.save();

                c_journal_item  jitem   = _d_items[item];

                _list.Children.Remove(jitem);
                _d_items.Remove(item);
                _a_items.Remove(jitem);
            }
        }
    }
}
