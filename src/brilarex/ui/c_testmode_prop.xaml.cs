/*
 * A dialog reads a file suffix and two pairs of check states into a c_testmode. The result is
 * stored in param and the window closes only when the suffix is not empty; otherwise a message is
 * shown and the window stays open.
 */
using System.Windows;
using System.Windows.Controls;

namespace brilarex.ui
{
	public class c_testmode
	{
		public readonly string suffix = null;
		public readonly int fft = 0;
		public readonly int delta = 0;

		/// <summary>
		/// The fields are readonly, so the choices stay fixed once built.
		/// </summary>
		public c_testmode(string suffix, int fft, int delta)
		{
			this.suffix = suffix;
			this.fft = fft;
			this.delta = delta;
		}
	}

	/// <summary>
	/// Логика взаимодействия для c_testmode_prop.xaml
	/// </summary>
	public partial class c_testmode_prop : Window
	{
		public c_testmode param = null;

		public c_testmode_prop()
		{
			InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			int fft = 0;
			int delta = 0;

			// The later check wins: if both boxes are checked, fft is 2, and with neither checked
			// it stays 0.
			if (_fft1.IsChecked.Value) fft = 1;
			if (_fft2.IsChecked.Value) fft = 2;

			if (_flag1.IsChecked.Value) delta = 1;
			if (_flag2.IsChecked.Value) delta = 2;

			// param stays null until a non-empty suffix is entered.
			if (_suffix.Text.Length > 0)
			{
				param = new c_testmode(_suffix.Text, fft, delta);
				this.Close();
				return;
			}
			MessageBox.Show("Введите для записи уникальный суффикс файлов");
		}
	}
}
