/*
 * Hosts a web browser control that shows a localized help document from a path next to the entry
 * executable. The constructor reads nine embedded PNG resources into base64 strings keyed by file
 * name. load_resources navigates only when the culture changes, and it is reached from both
 * on_activate and localization. When a navigation completes, set_images passes the stored data to
 * the page script for each image element whose id matches a key.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using renralio.ui;
using renralio.localization;

using brilarex.program;
using brilarex.program.last;

namespace brilarex.ui
{
  /// <summary>
  /// Interaction logic for c_page_help.xaml
  /// </summary>
  public partial class c_page_help: UserControl, i_page, i_localization
  {
    protected readonly c_app _app     = c_app.application;
    protected object         _tag     = null;
    protected i_culture      _culture = null;
    protected string         _path;

    /// <summary>
    /// Keys are file names that must equal the id attributes of image elements in the help HTML.
    /// </summary>
    protected Dictionary<string, string> _images = new Dictionary<string, string>();

    /// <summary>
    /// Reads the whole resource in one ReadBytes call sized by the stream length, then closes the
    /// reader and the stream before encoding.
    /// </summary>
    protected string ReadImageInBase64(Uri file)
    {
      Stream s = Application.GetResourceStream(file).Stream;
      BinaryReader r = new BinaryReader(s);
      byte[] b = r.ReadBytes((int) s.Length);
      r.Close();
      s.Close();
      return Convert.ToBase64String(b);
    }

    public c_page_help()
    {
      InitializeComponent();

      // Directory of the entry executable. The localized "source_help" value is appended with no
      // separator, so that value must supply its own leading separator.
      _path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);

      _images.Add("begin.png",    ReadImageInBase64(new Uri(@"\resource\help\begin.png",    UriKind.Relative)));
      _images.Add("login.png",    ReadImageInBase64(new Uri(@"\resource\help\login.png",    UriKind.Relative)));
      _images.Add("home.png",     ReadImageInBase64(new Uri(@"\resource\help\home.png",     UriKind.Relative)));
      _images.Add("settings.png", ReadImageInBase64(new Uri(@"\resource\help\settings.png", UriKind.Relative)));
      _images.Add("chart.png",    ReadImageInBase64(new Uri(@"\resource\help\chart.png",    UriKind.Relative)));
      _images.Add("journal.png",  ReadImageInBase64(new Uri(@"\resource\help\journal.png",  UriKind.Relative)));
      _images.Add("compare.png",  ReadImageInBase64(new Uri(@"\resource\help\compare.png",  UriKind.Relative)));
      _images.Add("human.png",    ReadImageInBase64(new Uri(@"\resource\help\human.png",    UriKind.Relative)));
      _images.Add("energy.png",   ReadImageInBase64(new Uri(@"\resource\help\energy.png",   UriKind.Relative)));
    }

    public c_page_navigation on_redirect(i_page_param param)
    {
      return null;
    }

    protected void load_resources(i_culture culture)
    {
      // Reference comparison: the same culture instance skips reloading, so repeated activations
      // do not navigate again.
      if (_culture == culture) return;

      _culture = culture;
      Uri uri = new Uri(_path + culture.localize_uid("source_help"), UriKind.Absolute);
      // Navigation is asynchronous; images are injected later, when on_webview_Loaded runs.
      _webview.Navigate(uri);
    }

    public void on_activate(i_page_param param)
    {
      load_resources(_app.culture);

    }

    public void on_deactivate()
    {
    }

    public object tag
    {
      get { return _tag; }
      set { _tag = value; }
    }

    public void localization(i_culture culture)
    {
      load_resources(culture);
    }

    private void set_images()
    {
      if (_webview.IsLoaded)
      {
        var doc    = (mshtml.IHTMLDocument2) _webview.Document;
        var nums   = doc.images.length;

        for (int i = 0; i < nums; ++ i)
        {
          // A failure on one image is swallowed, and the loop continues with the next image.
          try
          {
            var doc_item  = (mshtml.IHTMLElement)    doc.images.item(i, 0);
            var doc_img   = (mshtml.IHTMLImgElement) doc.images.item(i, 0);
            if (doc_item.id != null)
            {
              string image_data = null;
              _images.TryGetValue(doc_item.id, out image_data);
              // Only ids with stored data trigger the call. The page must define a script function
              // set_image_data that takes the id and the base64 string.
              if (image_data != null) _webview.InvokeScript("set_image_data", new object[] { doc_item.id, image_data });
            }
          }
          catch
          {
          }
        }

        // Requests a re-render once all image data has been passed to the page.
        _webview.InvalidateVisual();
      }
    }

    /// <summary>
    /// Runs after each completed navigation, including those caused by a culture change, so images
    /// are injected again into every newly loaded document.
    /// </summary>
    private void on_webview_Loaded(object sender, System.Windows.Navigation.NavigationEventArgs e)
    {
      set_images();
    }
  }
}
